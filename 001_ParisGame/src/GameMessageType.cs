/*
 * Game-level message types, numbered 33 to 52, for character, camera, energy, ammo, challenge,
 * breakable, drone and queen events.
 */
namespace Paris.Game
{
    public enum GameMessageType
    {
        CharacterAttacked = 33,
        CharacterDead = 34,
        CameraTriggerInit = 35,
        CameraTriggerWaveStart = 36,
        CameraTriggerEnd = 37,
        PlayerStartAttack = 38,
        EnergyBarFilled = 39,
        EnergyBarInsufficient = 40,
        ShowPlayerID = 41,
        AmmoRefilled = 42,
        AmmoDepleted = 43,
        AmmoInsufficient = 44,
        ChallengeUpdate = 45,
        BreakableDead = 46,
        DroneDetected = 47,
        SpawnedBreakableSpawner = 48,
        SecondaryQueenHit = 49,
        QueenHpDepleted = 50,
        QueenPatternAttackReady = 51,
        QueenPhaseThreshold = 52,
        /// <summary>The engine's hit result message, under the name the traps give it.</summary>
        AttackResult = Paris.Engine.Messaging.MessageType.HitResult,
        /// <summary>
        /// Custom is 53, one past QueenPhaseThreshold at 52, the last game message.
        /// </summary>
        Custom = 53
    }
}
