namespace Paris.Game.Attacks
{
    /// <summary>
    /// Names of attacks of the AttackList that the code asks for by name.
    /// </summary>
    public static class AttackTypes
    {
        public const string PlayerWebPullGrazedAttack = "PlayerWebPullGrazedAttack";
        public const string PlayerWebPullCapturedAttack = "PlayerWebPullCapturedAttack";
        public const string PlayerWebPullDeliveredAttack = "PlayerWebPullDeliveredAttack";
        public const string CosmicGhostRiderPowerHoldAttack = "CosmicGhostRiderPowerHoldAttack";
        public const string CosmicGhostRiderAttackRisingFollowUp = "CosmicGhostRiderAttackRisingFollowUp";
        public const string CosmicGhostRiderGrenade = "CosmicGhostRiderGrenade";
    }
}
