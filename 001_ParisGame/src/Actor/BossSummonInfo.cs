/*
 * Settings for one boss spawn option: an HP ratio, a cooldown range, a once-only flag and the
 * group to spawn. Each property is a plain stored value with a default, and none is validated
 * here.
 */
using System;
using System.ComponentModel;
using Paris.Engine.Scene;
using Paris.Engine.Types;

namespace Paris.Game.Actor
{
    public class BossSummonInfo
    {
        /// <summary>
        /// Starts at 1f. The setter stores any value, so the 0 to 1 range is not enforced.
        /// </summary>
        private float hpRatio = 1f;

        [Description("HP ratio required for this spawn option, between 0 and 1.")]
        public float HPRatio
        {
            get
            {
                return hpRatio;
            }
            set
            {
                hpRatio = value;
            }
        }

        [Description("Cooldown in seconds before another summon can be summoned.")]
        public Range SpawnCooldown { get; set; } = new Range(8f, 12f);

        [Description("Spawn group exactly once. (Defaults to true)")]
        public bool SummonOnce { get; set; } = true;

        [Description("Spawn group to spawn.")]
        public GroupID SpawnGroup { get; set; } = new GroupID();
    }
}
