/*
 * Makes a collectible cosmic cube that each player records in their save. On reset it turns itself
 * off when every player with a save already has the cube, unless the editor is running. Otherwise
 * it waits in the idle state until its idle animation has played for a short delay, then collects
 * itself through ForcePickup. Collecting stores the cube and bumps a stat only on a player's first
 * unlock. The collected state despawns the object once its animation has finished back on the idle
 * clip.
 */
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Engine.Stats;
using Paris.Engine.Attributes;
using Paris.Game.Data;

namespace Paris.Game.Actor {
    public class CosmicCubePickup : Pickup {
        /// <summary>
        /// Seconds the idle animation must keep playing before the cube collects itself.
        /// </summary>
        private const float FORCE_PICKUP_ANIMATION_DELAY = 0.2f;

        /// <summary>
        /// Time gathered while the idle clip plays; cleared on reset and on entering the idle
        /// state.
        /// </summary>
        private float _forcePickupTimer;

        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Persistent)]
        public CosmicCubeID CubeID { get; set; } = new CosmicCubeID();

        public CosmicCubePickup()
            : base() {
            ApplyToAll = true;
        }

        public override void Reset() {
            base.Reset();

            _forcePickupTimer = 0;

            // Starts true, so an empty player list, or one where every entry is null or has no
            // save, counts as all unlocked and turns the cube off.
            bool allPlayersUnlocked = true;

            foreach (PlayerInfo player in PlayerManager.Singleton.Players) {
                if (player != null && player.Save != null  && !(player.Save as SaveGame).IsComicCubeUnlocked(CubeID)) {
                    allPlayersUnlocked = false;
                    break;
                }
            }

            if (allPlayersUnlocked && ! ContextManager.Singleton.EditorMode) {
                Active = false;
                return;
            }
        }

        protected override void ApplyPickupEffect(Player player, Player secondaryPlayer = null) {
            base.ApplyPickupEffect(player, secondaryPlayer);

            if (player.CurrentSave != null) {
                // Unlock and stat increment happen only once per player, so a player who already
                // owns this cube gains nothing more.
                if (!player.CurrentSave.IsComicCubeUnlocked(CubeID)) {
                    player.CurrentSave.AddCosmicCube(CubeID);

                    StatsManager.Singleton.IncrementStatForSave(player.CurrentSave, (int) StatsAchievementsSave.Stat.CosmicCubePickedUp, 1);
                }
            }
        }

        public override void ValidateSetup(ContextValidator validator) {
            base.ValidateSetup(validator);

            validator.CheckCondition(! CubeID.IsEmpty, ContextValidateLogSeverity.Error, "Missing cosmic cube ID");
        }

        protected override void StateIdle(StateStep stateStep, float deltaTime) {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep) {
                case StateStep.State_Enter:
                    _forcePickupTimer = 0;
                    break;
                case StateStep.State_Tick:
                    // Time counts only while the idle clip is current. For example, at 60 ticks
                    // per second about 12 ticks reach the 0.2 second delay.
                    if (Animator.CurrentAnimationID == IdleAnim.GetAnimID()) {
                        _forcePickupTimer += deltaTime;

                        if (_forcePickupTimer >= FORCE_PICKUP_ANIMATION_DELAY) {
                            ForcePickup();
                        }
                    }
                    break;
            }
        }

        protected override void StateCollected(StateStep stateStep, float deltaTime) {
            base.StateCollected(stateStep, deltaTime);

            switch (stateStep) {
                case StateStep.State_Tick:
                    // Despawns only when the animation has finished and the current clip is the
                    // idle one.
                    if (Animator.Finished && Animator.CurrentAnimationID == IdleAnim.GetAnimID()) {
                        Despawn();
                    }
                    break;
            }
        }
    }
}
