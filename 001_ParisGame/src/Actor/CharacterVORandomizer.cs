using System.Collections.Generic;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Picks a voice line for a moment of the fight: one of the lines whose character is played by
    /// a player still standing in the active scene, so that the line is heard from that hero.
    /// </summary>
    public class CharacterVORandomizer
    {
        public static CharacterVORandomizer Singleton { get; } = new CharacterVORandomizer();

        private readonly List<CharacterVOInfo> _candidates = new List<CharacterVOInfo>();

        /// <summary>
        /// The sound id of a random line of the list spoken by a character in play (active and not
        /// KO), or -1 when no such line exists.
        /// </summary>
        public int GetRandomSoundID(List<CharacterVOInfo> vos)
        {
            _candidates.Clear();

            if (vos != null && Scene2d.Active != null)
            {
                foreach (var vo in vos)
                {
                    if (vo?.Character != null && vo.Sound != null && IsCharacterInPlay(vo.Character))
                    {
                        _candidates.Add(vo);
                    }
                }
            }

            if (_candidates.Count == 0)
            {
                return -1;
            }

            return _candidates[ParisMath.GetRandom(0, _candidates.Count - 1)].Sound.Index;
        }

        private static bool IsCharacterInPlay(CharacterID character)
        {
            foreach (var playerList in Scene2d.Active.Players.Values)
            {
                foreach (var iPlayer in playerList)
                {
                    if (iPlayer is Player player && player.Active && !player.IsKO &&
                        player.CurrentCharacterInfo != null && player.CurrentCharacterInfo.InternalName == character.ID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
