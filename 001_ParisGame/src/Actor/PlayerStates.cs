namespace Paris.Game.Actor
{
    /// <summary>
    /// FSM ids of the player states under the names the hero code uses; heroes number their own
    /// states from Count on.
    /// </summary>
    public static class PlayerStates
    {
        public const int Dodge = (int)Player.PlayerState.Dodge;
        public const int GrabStart = (int)Player.PlayerState.GrabAntic;
        public const int GrabHold = (int)Player.PlayerState.Grab;
        public const int GrabMove = (int)Player.PlayerState.Grab;
        public const int GrabThrow = (int)Player.PlayerState.Throw;
        public const int StartGrabReaction = (int)Player.PlayerState.GrabReaction;
        public const int KO = (int)Player.PlayerState.KO;
        public const int Death = (int)Player.PlayerState.KO;
        public const int RiseKick = (int)Player.PlayerState.AttackRising;
        public const int FallingAttack = (int)Player.PlayerState.AirAttack;
        /// <summary>
        /// The first id after the states every web user registers (Player's, then WebUsingPlayer's
        /// WebPull, PreWebSwing, WebSwing, SwingingKick): Spider-Man and Venom, its only users,
        /// number their own states from here.
        /// </summary>
        public const int Count = (int)Player.PlayerState.Count + 4;
    }
}
