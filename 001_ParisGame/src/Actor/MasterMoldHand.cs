namespace Paris.Game.Actor
{
    /// <summary>
    /// A hand of the Master Mold boss. It has no states of its own: it is never hurt, knocked
    /// out, knocked down, thrown or jumping, and it does not stagger.
    /// </summary>
    public class MasterMoldHand : NonPlayerCharacter
    {
        /// <summary>
        /// A hand replicates only what every non-player character does.
        /// </summary>
        private class MasterMoldHandReplication : NonPlayerCharacterReplication
        {
        }

        private readonly MasterMoldHandReplication _replication = new MasterMoldHandReplication();

        protected override CharacterReplication Replication => _replication;

        public override bool IsInStateHurt => false;
        public override bool IsInStateKO => false;
        public override bool IsInStateKnockdown => false;
        public override bool IsInStateThrown => false;
        public override bool IsJumping => false;

        public override bool StartStagger(Character staggerInstigator = null)
        {
            return false;
        }
    }
}
