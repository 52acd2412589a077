// Stand-in for the game engine: the debug settings (what debug info game objects draw, what they log).
// The settings file is content that is not here: every switch is off and every filter empty.
using Paris.Engine.Data;

namespace Paris.Engine
{
    public class DebugSettings : GlobalSettings
    {
        public DebugSettings()
        {
            Singleton = this;
        }

        public static DebugSettings Singleton { get; private set; }

        public GameObjectDebugSettings GameObject { get; set; } = new GameObjectDebugSettings();

        public LogOutputSettings LogOutput { get; set; } = new LogOutputSettings();

        public class GameObjectDebugSettings
        {
            public bool Enabled { get; set; }

            public DebugInfoSettings DebugInfo { get; set; } = new DebugInfoSettings();
        }

        public class DebugInfoSettings
        {
            public bool ShowHP { get; set; }
            public bool ShowStatusEffects { get; set; }
            public bool ShowMovement { get; set; }
            public bool ShowState { get; set; }
            public bool ShowAttackInfo { get; set; }
            public bool ShowPhysicInfo { get; set; }
            public bool ShowCombatRing { get; set; }

            /// <summary>Name of the enemy whose attack choice is drawn; empty for none.</summary>
            public string ViewSpecificEnemyAttack { get; set; } = "";
        }

        public class LogOutputSettings
        {
            public bool Enabled { get; set; }

            public GameObjectLogSettings GameObject { get; set; } = new GameObjectLogSettings();
        }

        public class GameObjectLogSettings
        {
            public bool Enabled { get; set; }
            public bool EnemyCombat { get; set; }
        }
    }
}
