using System.Collections.Generic;
using Paris.Engine.Cutscenes;
using Paris.Game.Data;

namespace Paris.Game
{
    /// <summary>
    /// A cutscene action known only from its data: its voice-overs and whether the character must
    /// be alive.
    /// </summary>
    public class PlayVoiceOverOnCharacterFromList : CutsceneAction
    {
        #region Fields

        public bool NeedsToBeAlive { get; set; }
        public List<CharacterVOInfo> VOs { get; set; } = new List<CharacterVOInfo>();

        #endregion
    }
}
