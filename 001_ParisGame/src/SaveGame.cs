using System.Collections.Generic;
using Paris.Engine.Save;

namespace Paris.Game
{
    /// <summary>
    /// A player's saved progress: one record per hero, in the order of the character list.
    /// </summary>
    public class SaveGame : PlayerSave
    {
        public List<HeroInfo> Heroes { get; } = new List<HeroInfo>();

        /// <summary>Puts every hero back to the lock state the character data gives it.</summary>
        public void ResetHeroLockState()
        {
            foreach (HeroInfo hero in Heroes)
                hero.Lockstate = LockState.Default;
        }
    }
}
