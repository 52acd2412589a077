/*
 * Runs a mine hazard through a spawn, idle, triggered, exploding and hidden-wait cycle on its
 * state machine. When a player or enemy hits it, ApplyAttack blocks the hit and scales the
 * attacker's pushback impulse. The mine then slides along X, bouncing back at reduced speed off
 * the playfield or camera edge. It explodes when CountdownDuration runs out, hides for
 * CooldownDuration, then resets and spawns again. While sliding, the mine's body boxes carry a
 * separate body-attack damage info. The network authority sends the impulse as a Vector3 message,
 * and receivers unpack it into the same Triggered state.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Types;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.System.Attacks;

namespace Paris.Game.Actor
{
    public class SpaceMine : Hazard
    {
        #region Enums

        /// <summary>
        /// ChangeState receives these values cast to byte; Triggered, Exploding and WaitingToSpawn
        /// follow Spawning implicitly as 9, 10 and 11.
        /// </summary>
        private enum SpaceMineState
        {
            Spawning = 8,
            Triggered,
            Exploding,
            WaitingToSpawn
        }

        #endregion


        #region Constants

        private const string CATEGORY_SPACE_MINE = "Space Mine";

        #endregion


        #region Editor Fields

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID SpawningAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID IdleAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID CountdownAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID ExplodingAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Combat")]
        [Description("")]
        public Range VulnerabilityBoxDepth { get; set; } = GameSettings.Singleton.DefaultVulnerabilityDepth;

        [GameObjectAttributes]
        [Category(CATEGORY_SPACE_MINE)]
        [Description("Length of time between being hit and exploding.")]
        public float CountdownDuration { get; set; } = 3f;

        [GameObjectAttributes]
        [Category(CATEGORY_SPACE_MINE)]
        [Description("Wait time before re-spawning the mine.")]
        public float CooldownDuration { get; set; } = 2.5f;

        [GameObjectAttributes]
        [Category(CATEGORY_SPACE_MINE)]
        [Description("Speed factor to modulate the hit impulse with.")]
        public float TriggeredImpulseSpeedFactor { get; set; } = 4f;

        [GameObjectAttributes]
        [Category(CATEGORY_SPACE_MINE)]
        [Description("Deceleration factor to modulate the hit impulse with.")]
        public float TriggeredImpulseDecelerationFactor { get; set; } = 0.3f;

        [GameObjectAttributes]
        [Category(CATEGORY_SPACE_MINE)]
        [Description("Factor to apply to the speed when bouncing off the side of the screen.")]
        public float BounceReflectFactor { get; set; } = 0.5f;

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("Sound to play when the mine is spawned.")]
        public SoundID SpawningSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("Sound to play when the mine is hit/triggered")]
        public SoundID TriggeredSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("Sound to play when the mine bounces on the side of the screen.")]
        public SoundID BounceSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Sound")]
        [Description("Sound to play when the mine explodes")]
        public SoundID ExplosionSound { get; set; } = new SoundID();

        [GameObjectAttributes]
        [Category("Combat")]
        [Description("The body attack when triggered.")]
        public DerivedAttackID<MeleeAttackStats> BodyAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();

        #endregion


        #region Fields

        /// <summary>
        /// Sign of the slide along X: -1, 0 or +1. It is multiplied into the impulse speed when
        /// Triggered starts.
        /// </summary>
        private int _hitImpulseDirection;
        /// <summary>
        /// Scaled copy of the attacker's pushback impulse, or the values received over the network.
        /// Read by StateTriggered INIT.
        /// </summary>
        private Impulse _triggeredImpulse;

        private MeleeAttackStats _bodyAttack;
        /// <summary>
        /// Non-null only while the body attack runs, between StartBodyAttack and StopBodyAttack.
        /// GetAttackBoxDamageInfo returns it for body boxes.
        /// </summary>
        private DamageInfoEx _bodyAttackDamageInfo;

        #endregion


        /// <summary>
        /// Base states are registered first, then the mine's four states.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateSpawning));
            _fsm.AddState(new State(StateTriggered));
            _fsm.AddState(new State(StateExploding));
            _fsm.AddState(new State(StateWaitingToSpawn));
        }

        public override void Init()
        {
            base.Init();

            SpawningAnim.Source = Animator;
            IdleAnim.Source = Animator;
            CountdownAnim.Source = Animator;
            ExplodingAnim.Source = Animator;

            // Attack stats are resolved only at runtime. In editor mode _bodyAttack stays unset.
            if (!ContextManager.Singleton.EditorMode)
                _bodyAttack = BodyAttack.GetAttack();
        }

        /// <summary>
        /// Ends in Idle, not Spawning, so a reset mine skips the spawn animation. The respawn path
        /// in StateWaitingToSpawn avoids this method for that reason.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            _hitImpulseDirection = 0;
            _bodyAttackDamageInfo = null;

            // Removes the OtherObject bit that StateTriggered adds, so an idle mine does not
            // collide with other objects.
            BodyComponent.CollisionMask &= ~CollisionFlag.OtherObject;

            _fsm.ChangeState((byte)(TouchyState.Idle));
        }

        public override CollisionFlag GetVulnerabilityBoxDefaultType()
        {
            return CollisionFlag.Player | CollisionFlag.Enemy;
        }

        /// <summary>
        /// The configured depth range is made relative to the mine's current Y. The box index is
        /// ignored.
        /// </summary>
        public override Range Get3DVulnerabilityBoxDepth(int index)
        {
            return VulnerabilityBoxDepth.Offset(Position.Y);
        }

        #region Class Methods

        /// <summary>
        /// Hides the base version. Builds a result whose Overlap is the intersection of the mine's
        /// vulnerability box and the attacker's adjusted attack box. The Overlap is empty when
        /// there is no attacker. The Normal is ±UnitX. GetHitDirection gets the position sign as
        /// its last argument. For example, with the mine at X=100 and the attacker at X=80, it gets
        /// +1, which leans toward a normal pointing away from the attacker.
        /// </summary>
        protected new AttackResultEx CreateDefaultAttackResult(GameObject2d attacker, int attackBoxIndex, DamageInfoEx damageInfoEx, int vulnerabilityBoxIndex)
        {
            Rectangle attackBox = Rectangle.Empty;
            if (attacker != null)
            {
                // When the scene is null, the box adjustment is done as if the scene were 3D.
                attackBox = Character.GetAdjustedIncomingAttackBox((Scene != null) ? Scene.Is3D : true, Position.Y, attacker.Position.Y, attacker.GetAttackBox(attackBoxIndex, true));
            }

            Rectangle vulnBox = GetVulnerabilityBox(vulnerabilityBoxIndex, true);

            var hitDirectionReaction = Character.GetAdjustedHitDirectionReaction(damageInfoEx);

            var attackResult = new AttackResultEx(this, damageInfoEx)
            {
                Overlap = Rectangle.Intersect(vulnBox, attackBox),
                Normal = Vector3.UnitX * AttackResultEx.GetHitDirection(hitDirectionReaction, damageInfoEx?.Owner, this,
                    Math.Sign(Position.X - attacker.Position.X))
            };

            return attackResult;
        }

        #endregion


        #region Damage

        /// <summary>
        /// Every accepted hit is reported as a block, not damage. The mine's response is to start
        /// sliding.
        /// </summary>
        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // Null attackers or damage, and hits that ShouldIgnoreAttack rejects, leave the mine's
            // state untouched.
            if (attacker == null || dmg == null || ShouldIgnoreAttack(dmg))
            {
                return AttackResult.Unaffected;
            }

            var damageInfoEx = dmg as DamageInfoEx;
            var attackResult = CreateDefaultAttackResult(attacker, attackBoxIndex, damageInfoEx, vulnerabilityBoxIndex);
            attackResult.Result = AttackResult.RESULT_BLOCK;

            // Records the hit before triggering, so the same damage info is marked as handled.
            AddHitToProcessed(dmg);

            // The X sign of the hit normal becomes the slide direction, for example +1 pushes the
            // mine toward larger X.
            var impulseDirection = Math.Sign(attackResult.Normal.X);
            OnTrapTriggered(damageInfoEx, impulseDirection);

            return attackResult;
        }

        private void OnTrapTriggered(DamageInfoEx damageInfoEx, int impulseDirection)
        {
            // Cloned so the scaling below applies to the mine's own copy and not to the impulse in
            // the damage info. With the defaults, speed 5 becomes 20 (×4) and deceleration 10
            // becomes 3 (×0.3).
            _triggeredImpulse = (Impulse)damageInfoEx.PushbackImpulse.Clone();
            _triggeredImpulse.Speed *= TriggeredImpulseSpeedFactor;
            _triggeredImpulse.Deceleration *= TriggeredImpulseDecelerationFactor;
            _hitImpulseDirection = impulseDirection;

            _fsm.ChangeState((byte)(SpaceMineState.Triggered));

            if (RemoteRole == NetworkRole.Authority)
            {
                // Packs speed, deceleration and direction into X, Y and Z of one Vector3, so other
                // peers can rebuild the same slide.
                SendMessage(this, MessageTypes.MsgBombIsTouched, new Vector3NetworkMessageExtraInfo(new Vector3(_triggeredImpulse.Speed, _triggeredImpulse.Deceleration, impulseDirection)), true, true);
            }
        }

        #endregion


        #region Messaging

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            // Reads the vector back in the order OnTrapTriggered packed it: X speed, Y
            // deceleration, Z direction. It then enters Triggered like a local hit.
            if (messageType == MessageTypes.MsgBombIsTouched && HasAuthority)
            {
                var vectorParam = (Vector3NetworkMessageExtraInfo)param;
                _triggeredImpulse = new Impulse(vectorParam.Value.X, vectorParam.Value.Y);
                _hitImpulseDirection = (int)vectorParam.Value.Z;

                _fsm.ChangeState((byte)(SpaceMineState.Triggered));
            }
        }

        #endregion


        private void StartBodyAttack()
        {
            // Without damage authority, the body damage info stays null, so body boxes deal no
            // damage on this instance.
            if (HasDamageAuthority)
            {
                _bodyAttackDamageInfo = _bodyAttack.GenerateDamageInfo(this);
            }
        }

        private void StopBodyAttack()
        {
            _bodyAttackDamageInfo = null;
        }

        /// <summary>
        /// Body-type boxes use the slide-time body attack, so they hit only while
        /// _bodyAttackDamageInfo is set. Other box types defer to the base.
        /// </summary>
        public override DamageInfo GetAttackBoxDamageInfo(int index)
        {
            var info = GetAttackBoxInfo(index);

            if (info.BoxType == Paris.Engine.Graphics.Animations.Animator2dData.HitBox.HitBoxType.Body)
            {
                return _bodyAttackDamageInfo;
            }

            return base.GetAttackBoxDamageInfo(index);
        }

        public override Range Get3DAttackBoxDepth(int index)
        {
            var attackBoxInfo = GetAttackBoxInfo(index);

            // Body boxes take the body attack's depth relative to the mine's Y, but only while
            // that attack is active. Otherwise the base depth is used.
            if (attackBoxInfo != null && attackBoxInfo.BoxType == Paris.Engine.Graphics.Animations.Animator2dData.HitBox.HitBoxType.Body && _bodyAttackDamageInfo != null)
            {
                return _bodyAttackDamageInfo.Depth.Offset(Position.Y);
            }

            return base.Get3DAttackBoxDepth(index);
        }

        private void StateSpawning(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    PlayAnimation(SpawningAnim.ID, false);
                    AudioManagerBase.Singleton.PlaySound(SpawningSound);
                    break;

                case StateStep.RUNNING:
                    // Stays in Spawning until the spawn animation ends, then becomes touchable in
                    // Idle.
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState((byte)(TouchyState.Idle));
                    }
                    break;
            }
        }

        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.INIT:
                    PlayAnimation(IdleAnim.ID, false);
                    break;
            }
        }

        private void StateTriggered(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // The countdown timer restarts on each entry into Triggered. Bounces do not
                    // affect it.
                    _localTimer = 0;
                    PlayAnimation(CountdownAnim.ID, false);
                    AudioManagerBase.Singleton.PlaySound(TriggeredSound);

                    // While sliding, the body also collides with other objects. The OtherObject
                    // bit is removed again in CLEAN_UP.
                    BodyComponent.CollisionMask |= CollisionFlag.OtherObject;

                    // Motion is along X only. For example, impulse speed 20 with direction -1
                    // gives a speed of (-20, 0, 0). The scaled deceleration is applied as the X
                    // acceleration.
                    BodyComponent.Displacement.Speed = new Vector3(_triggeredImpulse.Speed * _hitImpulseDirection, 0, 0);
                    BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
                    BodyComponent.Displacement.Acceleration = new Vector3(_triggeredImpulse.Deceleration, 0, 0);

                    StartBodyAttack();

                    break;

                case StateStep.RUNNING:
                    var playfieldCollision = BodyComponent.PlayfieldCollision;
                    var cameraCollision = BodyComponent.CameraCollision;
                    var bodySpeed = BodyComponent.Displacement.Speed;

                    // Bounces only when an edge contact on X opposes the current motion. For
                    // example, a collision X of -1 with a speed X of +8 gives sign 1 == -(-1).
                    // After the reflection the signs no longer match, so the mine does not bounce
                    // again while it still touches the edge.
                    if ((playfieldCollision.X != 0 && Math.Sign(bodySpeed.X) == -Math.Sign(playfieldCollision.X)) ||
                        (cameraCollision.X != 0 && Math.Sign(bodySpeed.X) == -Math.Sign(cameraCollision.X)))
                    {
                        // Reverses direction and damps the speed. With the default factor 0.5, a
                        // speed of +8 becomes -4.
                        bodySpeed.X *= -BounceReflectFactor;
                        BodyComponent.Displacement.Speed = bodySpeed;

                        AudioManagerBase.Singleton.PlaySound(BounceSound);
                    }

                    _localTimer += deltaTime;
                    if (_localTimer >= CountdownDuration)
                    {
                        // Explodes CountdownDuration seconds after the trigger, wherever the mine
                        // has slid to.
                        _fsm.ChangeState((byte)(SpaceMineState.Exploding));
                    }

                    break;

                case StateStep.CLEAN_UP:
                    BodyComponent.CollisionMask &= ~CollisionFlag.OtherObject;

                    StopBodyAttack();

                    break;
            }
        }

        private void StateExploding(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // Stops the slide so the explosion plays in place.
                    BodyComponent.Displacement.ResetSpeed();
                    // The explosion damage comes from the base hazard attack. It stays null when
                    // there is no current attack.
                    _currentDamageInfo = _currentAttack?.GenerateDamageInfo(this);
                    if (_currentDamageInfo != null && IsMultihit)
                    {
                        // For multi-hit attacks, the attack ID is set to int.MinValue on the
                        // freshly generated damage info.
                        _currentDamageInfo.AttackID = int.MinValue;
                    }

                    PlayAnimation(ExplodingAnim.ID, false);
                    AudioManagerBase.Singleton.PlaySound(ExplosionSound);
                    break;

                case StateStep.RUNNING:
                    if (Animator.Finished)
                    {
                        // The hidden cooldown starts only after the explosion animation has fully
                        // played.
                        _fsm.ChangeState((byte)SpaceMineState.WaitingToSpawn);
                    }
                    break;

                case StateStep.CLEAN_UP:
                    _currentDamageInfo = null;
                    StopAnimation();
                    break;
            }
        }

        private void StateWaitingToSpawn(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.INIT:
                    // Hidden for the whole wait. The mine comes back through base.Reset and the
                    // spawn animation.
                    Visible = false;
                    _localTimer = 0f;
                    break;

                case StateStep.RUNNING:
                    _localTimer += deltaTime;
                    if (_localTimer >= CooldownDuration)
                    {
                        // Calls base.Reset rather than Reset, because this class's Reset would
                        // jump to Idle and skip Spawning. The lines below repeat the rest of this
                        // class's Reset by hand.
                        base.Reset();
                        _hitImpulseDirection = 0;
                        _bodyAttackDamageInfo = null;
                        BodyComponent.CollisionMask &= ~CollisionFlag.OtherObject;
                        _fsm.ChangeState((byte)(SpaceMineState.Spawning));
                    }

                    break;
            }
        }
    }
}
