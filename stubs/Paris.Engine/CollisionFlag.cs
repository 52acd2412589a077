// Stand-in for the game engine: what a body collides with, as flags.
using System;

namespace Paris.Engine
{
    [Flags]
    public enum CollisionFlag
    {
        None = 0,
        Camera = 1 << 0,
        CameraBounds = 1 << 1,
        Height = 1 << 2,
        Player = 1 << 3,
        Enemy = 1 << 4,
        CollideWithEnemy = 1 << 5,
        HostileCharacter = 1 << 6,
        OtherObject = 1 << 7,
        CombatSolid = 1 << 8,
        PlayfieldYBoundary = 1 << 9,
        CurrentRespawnKillPlane = 1 << 10,
        AttackBasic = 1 << 11,
        AttackThrown = 1 << 12,
        Hurt = 1 << 13,
        VulnerabilityEnemyNormal = 1 << 14,
        AttackBasic3d = 1 << 15,
        AttackThrown3d = 1 << 16,
        VulnerabilityEnemyNormal3d = 1 << 17,
        PlayerProjectile = 1 << 18,
        All = ~0
    }
}
