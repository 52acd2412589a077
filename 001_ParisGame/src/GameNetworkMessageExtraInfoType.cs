/*
 * Kinds of extra info a game network message carries, numbered 9 to 28: kills, actor and
 * projectile spawns, ring slot changes, boss data, level completion, throws, scores, hits, pits,
 * resources and deaths.
 */
namespace Paris.Game
{
    public enum GameNetworkMessageExtraInfoType
    {
        CharacterKill = 9,
        ActorSpawned = 10,
        PlayerOwnedActorSpawned = 11,
        ProjectileSpawned = 12,
        ProjectileSpawnedEx = 13,
        EnemyCombatRingSlotChanged = 14,
        BossMaxHP = 15,
        BossHUD = 16,
        LevelCompleted = 17,
        CharacterThrown = 18,
        PlayerIDList = 19,
        TeamSpecialExecute = 20,
        ScoreIncrease = 21,
        ProjectileHit = 22,
        TossedInPit = 23,
        ActorSpawnedFalling = 24,
        ResourceUpdate = 25,
        CharacterDead = 26,
        SpinProjectileShoot = 27,
        ProjectileTarget = 28
    }
}
