/*
 * Achievement IDs numbered 0 to 34: story rescues and victories, collection and hero goals, one
 * feat per hero, then team, combo, cast, cube, variant and multiplayer completion goals. Count is
 * 35, one past the last ID.
 */
namespace Paris.Game.Data
{
    public enum AchievementID
    {
        ReadyForBattle = 0,
        SavedPhoenix = 1,
        SavedVenom = 2,
        SavedPhylaVell = 3,
        StoppedThanos = 4,
        SavedSilverSurfer = 5,
        StoppedAnnihilus = 6,
        Collector = 7,
        UltimateTeam = 8,
        MaxedOutHero = 9,
        /// <summary>
        /// Hero-specific feats run from CaptainAmericaDeflect at 10 to SpidermanSwingingKick at 24.
        /// </summary>
        CaptainAmericaDeflect = 10,
        PhylaVellTeleport = 11,
        CosmicGhostRiderGuns = 12,
        SilverSurferTackle = 13,
        NovaBlast = 14,
        BetaRayBillHammer = 15,
        RocketRaccoonGrenades = 16,
        PhoenixFireDash = 17,
        VenomSmashingGround = 18,
        SheHulkThrowing = 19,
        StormElectricAbsorbed = 20,
        BlackPantherParries = 21,
        WolverineHitsCombo = 22,
        IronManChargedTrap = 23,
        SpidermanSwingingKick = 24,
        TeamAssist = 25,
        GalacticChallenger = 26,
        HitsCombo = 27,
        CompleteCast = 28,
        CosmicCubes = 29,
        Variant = 30,
        MutantUnited = 31,
        SpecialAttackAssemble = 32,
        CompleteStageMulti = 33,
        CompleteGameMulti = 34,
        Count = 35
    }
}
