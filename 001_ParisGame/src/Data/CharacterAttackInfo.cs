using System;
using Paris.Game.Attacks;

namespace Paris.Game.Data
{
    /// <summary>
    /// One attack of a character's attack list.
    /// </summary>
    public class CharacterAttackInfo : ICloneable
    {
        public AttackID AttackID { get; set; } = new AttackID();

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
