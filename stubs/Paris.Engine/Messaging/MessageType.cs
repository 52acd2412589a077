// Stand-in for the game engine: the engine's message kinds. The game switches on them as ints, passes
// them where an int is asked for and casts them with (int), so they are int constants. Their values
// stay clear of the game's own kinds (GameMessageType 33..53, GameNetworkMessageType 53..134): the
// first 33 take 0..32, the rest follow GameNetworkMessageType.Count (135).
namespace Paris.Engine.Messaging
{
    public static class MessageType
    {
        public const int PlaySpeechBubble = 0;
        public const int HitResult = 1;
        public const int CounterAttackResult = 2;
        public const int IsEnemy = 3;
        public const int RoomChange = 4;
        public const int UIMenuChange = 5;
        public const int BreakableDeath = 6;
        public const int EnemyTossedInPit = 7;
        /// <summary>A cheat was activated (CheatMessageExtraInfo); the game's context manager reads it as 8.</summary>
        public const int CheatManagerActivated = 8;
        public const int CutsceneStarted = 9;
        public const int GameVictory = 10;
        public const int LevelIntro = 11;
        public const int CharacterSound = 12;
        public const int UIHideDamageCounter = 13;
        public const int UIHideHealthBar = 14;
        public const int SyncState = 15;
        public const int KOCountIncreased = 16;
        public const int NetPacketLeaveGame = 17;
        public const int PlayerLeave = 18;
        public const int PlayerSwap = 19;
        public const int PlayerDoubleJump = 20;
        public const int PlayerHelp = 21;
        public const int PlayerSpecialActivated = 22;
        public const int PlayerSpecialRefreshPool = 23;
        public const int PlayerSpecialDeactivated = 24;
        public const int PlayerSpecialExecute = 25;
        public const int PlayerSpecialTeamUp = 26;
        public const int StageRoomExit = 27;
        public const int StageGameVictory = 28;
        public const int PlayerProjectileSpawned = 29;
        public const int PlayerProjectileSpawnedEx = 30;
        public const int PlayerAirAttackBounce = 31;
        public const int VampireHeal = 32;
        public const int PassiveAbilityStart = 135;
        public const int PassiveAbilityStop = 136;
        public const int PassiveAbilityInstant = 137;
        public const int RequestEnemyWebGrabFinish = 138;
        public const int GameplayIncreaseArcadeContinues = 139;
        public const int GameplayAwardSideScore = 140;
        public const int GameplayStartPlayerAttack = 141;
        public const int GameplaySpawnPlayerProjectile = 142;
        public const int GameplaySpawnPlayerProjectileEx = 143;
        public const int GameplaySwapedHero = 144;
        public const int GameplayResumePassiveAbility = 145;
        public const int GameplayConsumePassiveAbility = 146;
        public const int GameplayInstantlyUsePassiveAbility = 147;
        public const int EnergyBarFilled = 148;
    }
}
