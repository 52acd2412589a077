// Stand-in for the game engine: the data of a combat reaction animation message.
namespace Paris.Engine.Graphics.Animations
{
    public class CombatReactionAnimationMessageData
    {
        public enum Reaction
        {
            Normal,
            End,
            HoldFrame,
            Throw,
            MoveLanded,
            AttackAnticipationEnd,
            AttackImpact,
            AttackRecoveryStart,
            SpawnProjectile,
            DisableArmor,
            InstantVictimParried
        }

        public Reaction ReactionState { get; set; }

        /// <summary>The name of the anchor point the reaction happens at (empty for none).</summary>
        public string Anchor { get; set; } = "";
    }
}
