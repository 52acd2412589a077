using System;
using System.Collections.Generic;
using Paris.Engine.Data;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// Every attack of the game. Global settings: the engine creates it at start; until then
    /// Singleton is null.
    /// </summary>
    public class AttackList : GlobalSettings
    {
        public AttackList()
        {
            Singleton = this;
        }

        public static AttackList Singleton { get; private set; }

        public List<AttackStats> Items { get; set; } = new List<AttackStats>();

        /// <summary>Index of the attack with this ID in Items, or -1.</summary>
        public int GetIndex(Guid id)
        {
            return Items.FindIndex(attack => attack != null && attack.ID == id);
        }

        /// <summary>The attack at index in Items, or null when index is outside the list.</summary>
        public AttackStats GetAttackFromIndex(int index)
        {
            return index >= 0 && index < Items.Count ? Items[index] : null;
        }

        public AttackStats GetAttack(Guid id)
        {
            return GetAttackFromIndex(GetIndex(id));
        }

        public AttackStats GetAttack(AttackID attackID)
        {
            return attackID == null ? null : GetAttack(attackID.ID);
        }

        /// <summary>The first attack with this name, or null.</summary>
        public AttackStats GetAttack(string name)
        {
            return Items.Find(attack => attack != null && attack.Name == name);
        }
    }
}
