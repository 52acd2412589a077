/*
 * Game statistic IDs numbered 1 to 18, covering deaths, assists, levels, combos, collectibles,
 * completions and per-hero feats. Count is 19, one above the last, and no stat uses 0.
 */
namespace Paris.Game.Data
{
    public enum GameStatsID
    {
        PlayerDeaths = 1,
        TeamAssists = 2,
        HeroesMaxedOut = 3,
        TeamLevel = 4,
        MaxCombo = 5,
        CosmicVaultItem = 6,
        CosmicCubeStage = 7,
        GamesCompleted = 8,
        CaptainAmericaDeflects = 9,
        PhylaVellTeleports = 10,
        CosmicGhostRiderGunsKO = 11,
        NovaBlastKO = 12,
        BetaRayBillHammerKO = 13,
        RocketGrenadeKO = 14,
        PhoenixFireDashKO = 15,
        StormElectricAbsorbAttacks = 16,
        BlackPantherParries = 17,
        IronManChargedTraps = 18,
        Count = 19
    }
}
