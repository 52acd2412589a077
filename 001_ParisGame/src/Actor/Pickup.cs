/*
 * Detection runs only on the peer with authority and outside editor mode. Each Idle tick, the
 * first active player inside the zone who passes CanPickup goes to Collect, which only sends a
 * DoPickup message. ProcessMessage, run for that message, then calls ApplyPickupEffect for one or
 * every active player, plays the sound and switches to Collected. Collected despawns the object
 * once the collect animation ends. Derived pickups supply the effect by overriding
 * ApplyPickupEffect, and may narrow CanPickup or change PlayPickupSounds.
 */
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Game.Data;
using Paris.Game.Effects;

namespace Paris.Game.Actor
{
    /// <summary>
    /// An item lying in the stage: a player who reaches its pickup zone and may take it gets its
    /// effect (and, as set, the player's inactive hero or every player); it then plays its
    /// collect animation and leaves the scene.
    /// </summary>
    public class Pickup : Actor2d
    {
        protected const string CATEGORY_PICKUP = "Pickup";

        /// <summary>
        /// The values are cast to byte as FSM state ids, so they are meant to line up with the
        /// order AddStates registers StateIdle and StateCollected.
        /// </summary>
        protected enum PickupState
        {
            Idle,
            Collected
        }

        #region Properties

        /// <summary>
        /// Nothing in this class reads this flag; ProcessMessage always passes the player's
        /// SecondaryPlayer to ApplyPickupEffect, and an override decides what to do with it.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_PICKUP)]
        [Description("Also applies the effect to the player's inactive hero.")]
        public bool ApplyToInactivePlayer { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_PICKUP)]
        [Description("Applies the effect to every player in the game.")]
        public bool ApplyToAll { get; set; }

        [GameObjectAttributes]
        [Category("Animation")]
        public AnimationID IdleAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        public AnimationID CollectAnim { get; set; } = new AnimationID();

        public AnimationID BlobAnimation { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category(CATEGORY_PICKUP)]
        [Description("Zone around the pickup a player must reach, relative to its position.")]
        public Rectangle PickupZone { get; set; } = new Rectangle(-16, -16, 32, 32);

        [GameObjectAttributes]
        [Category(CATEGORY_PICKUP)]
        [Description("Depth range around the pickup a player must be in.")]
        public Range PickupDepth { get; set; } = new Range(-8f, 8f);

        [GameObjectAttributes]
        [Category("Sound")]
        public SoundID PickupSound { get; set; } = new SoundID();

        /// <summary>
        /// Of the settings from here to UseGravity, only KillOnPickup is read in this class; with
        /// it false, a collected pickup stays in Collected, never despawns and cannot be taken
        /// again until Reset.
        /// </summary>
        public CharacterInfo.PickupVO PickupVO { get; set; }
        public bool KillOnPickup { get; set; } = true;
        public bool CanFlashDuringCollect { get; set; }
        public bool CanFlashDuringIdle { get; set; }
        public int FlashPalette { get; set; }
        public bool HasShadow { get; set; }
        public ShadowRenderer.ShadowTypes ShadowType { get; set; }
        public Vector3 SnapOffset { get; set; }
        public bool SnapToPosition { get; set; }
        public float SpawnImpulseZ { get; set; }
        public bool UseGravity { get; set; }

        #endregion

        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateIdle));
            _fsm.AddState(new State(StateCollected));
        }

        public override void Reset()
        {
            base.Reset();

            _fsm.ChangeState((byte)PickupState.Idle);
        }

        /// <summary>
        /// Whether the player may take the pickup now.
        /// </summary>
        public virtual bool CanPickup(Player player)
        {
            // The base rule rejects only dead players; overrides can add their own conditions on
            // top.
            return !player.IsDead;
        }

        /// <summary>
        /// Gives the pickup's effect to the player (and the inactive hero's player).
        /// </summary>
        protected virtual void ApplyPickupEffect(Player player, Player secondaryPlayer = null)
        {
        }

        protected virtual void PlayPickupSounds(Player player)
        {
            AudioManagerBase.Singleton.PlaySound(PickupSound);
        }

        /// <summary>
        /// Takes the pickup for the player: every peer applies the effect through the DoPickup
        /// message, then the pickup is collected.
        /// </summary>
        protected void Collect(Player player)
        {
            // The Idle check stops a second DoPickup being sent after collection; ProcessMessage
            // checks Idle again, so a duplicate message that still arrives is ignored.
            if (!_fsm.IsInState((byte)PickupState.Idle))
            {
                return;
            }

            SendMessage(this, (int)GameNetworkMessageType.DoPickup, new GameObjectNetworkMessageExtraInfo(player), true, true);
        }

        /// <summary>
        /// Collects the pickup without a player reaching it, for every player in the game.
        /// </summary>
        public void ForcePickup()
        {
            // Like StateIdle, this acts only with authority, so a single peer decides who takes
            // the pickup.
            if (!_fsm.IsInState((byte)PickupState.Idle) || !HasAuthority)
            {
                return;
            }

            // Only the first active player found is passed to Collect; whether the others get the
            // effect still depends on ApplyToAll in ProcessMessage.
            foreach (Player player in Scene2d.Active.GetGameObjectsOfType<Player>())
            {
                if (player.Active)
                {
                    Collect(player);
                    break;
                }
            }
        }

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();

            LinkMessage((int)GameNetworkMessageType.DoPickup);
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == (int)GameNetworkMessageType.DoPickup && _fsm.IsInState((byte)PickupState.Idle))
            {
                // A message without a Player in its extra info is dropped, and the pickup stays
                // Idle.
                Player player = (param as GameObjectNetworkMessageExtraInfo)?.GameObject as Player;
                if (player == null)
                {
                    return;
                }

                // With ApplyToAll, the collecting player is just one of the active players
                // iterated here; each gets ApplyPickupEffect once, with its own SecondaryPlayer.
                if (ApplyToAll)
                {
                    foreach (Player other in Scene2d.Active.GetGameObjectsOfType<Player>())
                    {
                        if (other.Active)
                            ApplyPickupEffect(other, other.SecondaryPlayer);
                    }
                }
                else
                {
                    ApplyPickupEffect(player, player.SecondaryPlayer);
                }

                // The sound plays once, for the collecting player, even when the effect went to
                // every player.
                PlayPickupSounds(player);
                _fsm.ChangeState((byte)PickupState.Collected);
            }
        }

        /// <summary>
        /// True when the player stands in the pickup zone, within its depth.
        /// </summary>
        protected bool IsInPickupZone(Player player)
        {
            // Rectangle is a struct, so offsetting this copy leaves PickupZone untouched. For
            // example, at position (100.7, 50.2) the default zone (-16,-16,32,32) becomes
            // (84,34,32,32), because the position is truncated to ints.
            Rectangle zone = PickupZone;
            zone.Offset((int)Position2D.X, (int)Position2D.Y);
            // The Y difference is checked inclusively against PickupDepth; with the default -8 to
            // 8, a player 5 units off passes and one 9 units off fails.
            float depth = player.Position.Y - Position.Y;
            return zone.Contains(player.Position2D) && depth >= PickupDepth.Min && depth <= PickupDepth.Max;
        }

        #region States

        protected virtual void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (!IdleAnim.IsEmpty)
                        PlayAnimation(IdleAnim.ID);
                    break;
                case StateStep.Update:
                    if (!HasAuthority || ContextManager.Singleton.EditorMode)
                        break;
                    foreach (Player player in Scene.GetGameObjectsOfType<Player>())
                    {
                        if (player.Active && IsInPickupZone(player) && CanPickup(player))
                        {
                            Collect(player);
                            // The break limits each tick to a single collector, the first
                            // qualifying player in the order the scene returns them.
                            break;
                        }
                    }
                    break;
            }
        }

        protected virtual void StateCollected(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (!CollectAnim.IsEmpty)
                        PlayAnimation(CollectAnim.ID, false);
                    break;
                case StateStep.Update:
                    // With no collect animation, the pickup despawns on the first update in
                    // Collected. Otherwise it waits until the animator has finished while the
                    // current animation is the collect one, so a finished idle animation cannot
                    // end it early.
                    if (KillOnPickup && (CollectAnim.IsEmpty || (Animator.Finished && Animator.CurrentAnimationID == CollectAnim.GetAnimID())))
                        Despawn();
                    break;
            }
        }

        #endregion

    }
}
