/*
 * Cutscene step that clears the Disabled flag on every hero of each player in the active scene, so
 * all heroes are enabled again.
 */
using Paris.Engine.Cutscenes;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Game.Data;
using System.ComponentModel;
using System.Linq;

namespace Paris.Game
{
    /// <summary>
    /// Enables all heroes of every player in the active scene.
    /// </summary>
    [DisplayName("Enable All Heroes")]
    public class EnableAllHeroesCutsceneAction : CutsceneAction
    {
        public override string UIDisplay => @"Enable All Heroes";
        /// <summary>
        /// Done as soon as Start has run, so the cutscene moves on without waiting.
        /// </summary>
        public override bool IsDone => IsStarted;

        public override void Start(CutsceneCast cast, bool fastforward = false)
        {
            base.Start(cast, fastforward);

            if (Scene2d.Active != null)
            {
                foreach (var kv in Scene2d.Active.Players)
                {
                    // Only the first entry of each player's list is read. An empty list gives
                    // null, and that player is skipped.
                    var player = kv.Value.FirstOrDefault();
                    var info = player?.PlayerInfo as GamePlayerInfo;

                    if (info != null)
                    {
                        foreach (var h in info.Heroes)
                        {
                            h.Disabled = false;
                        }
                    }
                }
            }
        }
    }
}
