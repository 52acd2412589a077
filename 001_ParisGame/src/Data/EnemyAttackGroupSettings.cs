using System;

namespace Paris.Game.Data
{
    /// <summary>
    /// An attack group of an enemy, named for the editor.
    /// </summary>
    public class EnemyAttackGroupSettings
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; } = "";
    }
}
