using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Stats;


namespace Paris.Game.Data
{
    /// <summary>
    /// This static class is for holding game stat infos for internal / global game stuff.
    /// </summary>
    public static class GameStats
    {
        //===================================================================================
        //===================================================================================
        public static readonly StatInfo[] GAMESTAT_INFO = new StatInfo[]
        {
            new StatInfo( "STAT_NB_DEATH", StatType.Counter ),
            new StatInfo( "STAT_NB_TEAM_ASSIST", StatType.Counter ),
            new StatInfo( "STAT_NB_HEROES_MAXED_OUT", StatType.Counter ),
            new StatInfo( "STAT_NB_TEAM_LEVEL", StatType.Counter ),
            new StatInfo( "STAT_NB_MAX_COMBO", StatType.Counter ),
            //----------------------------------------------------
            new StatInfo( "STAT_NB_COSMIC_VAULT_ITEM", StatType.Counter ),
            new StatInfo( "STAT_NB_COSMIC_CUBE_STAGE", StatType.Counter ),
            new StatInfo( "STAT_NB_GAMES_COMPLETED", StatType.Counter ),
            //----------------------------------------------------
            new StatInfo( "STAT_NB_CAPTAIN_AMERICA_DEFLECTS", StatType.Counter ),
            new StatInfo( "STAT_NB_PHYLA_VELL_TELEPORTS", StatType.Counter ),
            new StatInfo( "STAT_NB_CGR_GUNS_KO", StatType.Counter ),
            new StatInfo( "STAT_NB_NOVA_BLAST_KO", StatType.Counter ),
            new StatInfo( "STAT_NB_BRB_HAMMER_KO", StatType.Counter ),
            new StatInfo( "STAT_NB_ROCKET_GRENADE_KO", StatType.Counter ),
            new StatInfo( "STAT_NB_PHOENIX_FIRE_DASH_KO", StatType.Counter ),
            new StatInfo( "STAT_NB_STORM_ELEC_ABSORB_ATK", StatType.Counter ),
            new StatInfo( "STAT_NB_BLACK_PANTHER_PARRIES", StatType.Counter ),
            new StatInfo( "STAT_NB_IRON_MAN_CHARGED_TRAPS", StatType.Counter )


        };

        /// <summary>
        /// The stat Phyla-Vell's power attack counts when its follow-up lands her after the
        /// teleport: STAT_NB_PHYLA_VELL_TELEPORTS.
        /// </summary>
        public const int PowerAttack = Paris.Engine.Stats.StatID.PvConsumeTeleports;

    }
}
