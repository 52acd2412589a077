/*
 * Runs a conveyor of identical arms that scroll left across one trap object, each arm with its own
 * position, hurt state, animation clock and per-attack hit record. Tick moves visible arms by
 * Speed. Once an arm passes X 0, the host sends it to the back of the line and re-rolls its
 * projectile, or the arm is hidden after CameraTriggerEnd. Every arm exposes one vulnerability
 * box. ApplyAttack checks and records hits per arm and sends an AttackResult message, which
 * ProcessMessage turns into the arm's hurt state and a possible projectile drop. Arm layout,
 * visibility and the pending random roll go through WritePacket/ReadPacket.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Networking;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Context;
using Paris.Engine.Damage;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Playfield;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Damage;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System;
using NLog;

namespace Paris.Game.Actor.Trap
{
    /// <summary>
    /// For trap that is in a sequence of hitable individual unit standing side by side(example: arm attached on assembly line).
    /// Hitting one should not hit others.
    /// Some might be missing. Behaviour on hit can be define via <c>AssemblyLineTrap.cs</c>.
    /// Being hit by moving, won't drag the body.<br/><br/>
    /// 
    /// Also uses <c>VulnerabilityBoxDepth</c> from settings.
    /// </summary>
    public class AssemblyLineTrap : BasicShadowAnimatedGameObject
    {
        /// <summary>
        /// Class used for behaviors of individual unit.
        /// </summary>
        public class AssemblyLineArm
        {
            /// <summary>
            /// Reset variables to default.
            /// </summary>
            public void Reset()
            {
                // Forgetting every recorded attack lets attacks that already landed hit this arm
                // again.
                _hitsProcessed.Clear();
                Visible = true;
            }

            /// <summary>
            /// Attempt to register a hit so we don't register multiple hit from the same attack. 
            /// Also includes multi-hit event.
            /// </summary>
            /// <param name="dmg">Attack.</param>
            public void AddHitToProcessed(DamageInfo dmg)
            {
                // A zero AttackID can't be told apart from other attacks, so such hits are never
                // recorded and never blocked.
                if (dmg == null || dmg.AttackID == 0) return;

                // A multi-hit attack keeps a MultiHitEvent holding how many repeats remain and the
                // delay before the next repeat.
                if (dmg.MultiHitCount > 0 || dmg.MultiHitInfinite)
                {
                    HitEvent hit;
                    if (_hitsProcessed.TryGetValue(dmg.AttackID, out hit))
                    {
                        // Repeats are only consumed while the event still has some left or is
                        // infinite; once it runs out, later calls leave it unchanged.
                        if (hit is MultiHitEvent mhInfo && (mhInfo.MultiHitInfinite || mhInfo.MultiHitQuantity > 0))
                        {
                            if (!mhInfo.MultiHitInfinite)
                                mhInfo.MultiHitQuantity--;
                            // Restarts the delay, so the next repeat must again wait
                            // MultiHitDelay.
                            mhInfo.MultiHitTimer = dmg.MultiHitDelay;
                        }
                    }
                    else _hitsProcessed.Add(dmg.AttackID, new MultiHitEvent(dmg.MultiHitInfinite, dmg.MultiHitInfinite ? -1 : Math.Max(dmg.MultiHitCount - 1, 1), dmg.MultiHitDelay));
                }
                else if (!_hitsProcessed.ContainsKey(dmg.AttackID))
                    _hitsProcessed.Add(dmg.AttackID, HitEvent.Default);
            }

            /// <summary>
            /// Compare Attack with item in the HitsProcessed list.
            /// </summary>
            /// <param name="dmg">Attack.</param>
            /// <returns>Whether it should be ignored.</returns>
            public bool ShouldProcessHit(DamageInfo dmg)
            {
                // A true result means the hit must be skipped. That happens when this attack
                // already has an entry that reports IgnoreHit.
                if (_hitsProcessed.TryGetValue(dmg.AttackID, out HitEvent hit) 
                    && hit.IgnoreHit) return true;
                // hit is null only when the attack has no entry yet, so an owner that may not hit
                // new victims is blocked only on arms it has not hit before.
                if (hit == null && dmg.Owner != null && !dmg.Owner.CanHitNewVictim) return true;
                return false;
            }

            /// <summary>
            /// Start hurt.
            /// </summary>
            public void StartHurt(SoundID hurtSound)
            {
                // Restarting the clock makes the hurt animation play from its first frame. The
                // outer Tick ends the hurt state once this clock reaches the hurt duration.
                IsHurt = true;
                AnimationTime = 0;
                AudioManagerBase.Singleton.PlaySound(hurtSound, -1);
            }
  
            /// <summary>
            /// Stop hurt.
            /// </summary>
            public void StopHurt()
            {
                IsHurt = false;
                // Restarting at 0 makes the idle loop start again from its first frame.
                AnimationTime = 0;
            }

            /// <summary>
            /// Tick.
            /// </summary>
            /// <param name="deltaTime">DeltaTime.</param>
            public void Tick(float deltaTime)
            {
                AnimationTime += deltaTime;

                // Each recorded hit event is ticked with the arm's time, including its multi-hit
                // delay.
                foreach (var hit in _hitsProcessed)
                    hit.Value.Tick(deltaTime);
            }

            public bool IsHurt { get; private set; }

            /// <summary>
            /// Offset relative to the trap's Position. Only X is changed by the movement code.
            /// </summary>
            public Vector3 Position { get; set; } = Vector3.Zero;

            public float AnimationTime { get; set; }

            public bool Visible { get; set; } = true;

            /// <summary>
            /// Whether the arm carries a projectile that is drawn on it and dropped when it is hit.
            /// </summary>
            public bool HasProjectile { get; set; }

            /// <summary>
            /// Keyed by AttackID, so each attack is tracked separately for each arm.
            /// </summary>
            private Dictionary<int, HitEvent> _hitsProcessed = new Dictionary<int, HitEvent>();
        }

        /// <summary>
        /// Get armCount from Width & Spread properties.
        /// </summary>
        private int ArmCount => (int)((float)Width / (float)Spread) + 1;

        /// <summary>
        /// Cause arms has one sprite, 
        /// ignore the animator's width calculation.
        /// </summary>
        public override Vector2 VulnerabilityRange =>
            base.VulnerabilityRange + Vector2.UnitX *
            (float)Math.Ceiling(Width / 256f);

        /// <inheritdoc/>
        public override void Init()
        {
            base.Init();

            // Idle and Hurt read their animation IDs from this trap's Animator, so both are bound
            // before the durations are fetched.
            Idle.Source = Animator;
            Hurt.Source = Animator;

            _idleDuration = Animator.GetAnimationDuration(Idle.GetAnimID());
            _hurtDuration = Animator.GetAnimationDuration(Hurt.GetAnimID());

            if (!ContextManager.Singleton.EditorMode)
            {
                // Outside the editor, the attack is resolved to projectile stats. A null result
                // leaves every arm without a projectile, both in SetupArms and when an arm is
                // recycled.
                _projectileStats = ProjectileAttackOnHurt.GetAttack<ProjectileAttackStats>();

                if (_projectileStats != null)
                {
                    // Peeks at the pooled projectile only to borrow its animation set, so the
                    // projectile can be drawn sitting on an arm before it is spawned.
                    var projectile = GameObjectPoolManager.Singleton.PeakObjectInPool(_projectileStats.ProjectilePath);
                    if (projectile?.GameObject is ShotProjectile proj)
                    {
                        _projectileAnim.AnimationSetPath = proj.AnimationSet;
                        _projectileAnim.Init();
                        _projectileAnim.CurrentAnimationName = "Idle";
                    }
                }
            }

            Vector2 projectileOffset = Vector2.Zero;
            Animator.CurrentAnimationID = Idle.GetAnimID();
            // The anchor is read from the idle animation, which is why that animation is selected
            // first. Without the anchor, the offset stays at zero.
            if (Animator.TryGetAnchorPointByName("ArmProjectile", out projectileOffset))
            {
                _projectileOffset = projectileOffset;
            }

            SetupArms();
            // Pre-rolls the value that decides whether the next recycled arm carries a projectile.
            // The value is sent in packets.
            _nextRand = ParisMath.GetRandom(0f, 1f);
        }

        /// <inheritdoc/>
        public override void Reset()
        {
            base.Reset();

            Animator.CurrentAnimationID = Idle.GetAnimID();

            // Clears the end flag, so arms that leave the left edge are recycled again instead of
            // hidden.
            _camBlockEndCalled = false;
            // Only a trap that starts active lays its arms out again from X 0. Otherwise positions
            // are set when CameraTriggerInit arrives.
            if (StartActive)
            {
                Vector3 toPosition = Vector3.Zero;
                foreach (var arm in Arms)
                {
                    arm.Visible = true;
                    arm.Position = toPosition;
                    toPosition.X += Spread;
                }
            }
        }

        /// <inheritdoc/>
        /// <remarks>Disable default <c>ICombatEntity</c> behaviour.</remarks>
        protected override void AddHitToProcessed(DamageInfo dmg) { }

        /// <inheritdoc/>
        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            base.WritePacket(packetWriter, forGameSync);
            // Field order here must match ReadPacket: the roll, the arm count, then Visible, X and
            // HasProjectile for each arm.
            packetWriter.Write(_nextRand);
            packetWriter.Write(Arms.Count);//Not really necessary, but to be safe.
            for (int a = 0; a < Arms.Count; a++)
            {
                packetWriter.Write(Arms[a].Visible);
                packetWriter.Write(Arms[a].Position.X);
                packetWriter.Write(Arms[a].HasProjectile);
            }
        }

        /// <inheritdoc/>
        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            base.ReadPacket(packetReader, forGameSync);

            _nextRand = packetReader.ReadSingle();
            var armCount = packetReader.ReadInt32();
            for (int a = 0; a < armCount; a++)
            {
                // Adds arms when the sender has more than exist locally, so the indices below stay
                // valid.
                if (a >= Arms.Count)
                {
                    Arms.Add(new AssemblyLineArm());
                }

                Arms[a].Visible = packetReader.ReadBoolean();
                // Only X is synced; Y and Z stay as they are locally.
                Arms[a].Position = Arms[a].Position.WithX(packetReader.ReadSingle());
                Arms[a].HasProjectile = packetReader.ReadBoolean();

                // Any visible arm received makes this trap active.
                if (Arms[a].Visible && !Active)
                    Active = true;
            }
            return true;
        }

        /// <inheritdoc/>
        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);
            switch (messageType)
            {
                case (int)GameMessageType.CameraTriggerInit:
                    // A trap that does not start active places its arms past the end of the line
                    // so they scroll in: 5 arms with Spread 120 start at 600, 720, 840, 960 and
                    // 1080.
                    if (!StartActive)
                    {
                        var armToPosition = Vector3.Zero.WithX(Arms.Count * Spread);
                        foreach (var arm in Arms)
                        {
                            arm.Position = armToPosition;
                            armToPosition.X += Spread;
                        }
                    }
                    break;
                case ((int)GameMessageType.CameraTriggerEnd):
                    // After the camera block ends, arms that cross X 0 are hidden instead of sent
                    // back to the end of the line.
                    _camBlockEndCalled = true;
                    break;
                case (int)GameMessageType.AttackResult:
                    AttackResultExtraInfo info = (AttackResultExtraInfo)param;
                    AttackResultEx result = (AttackResultEx)info.Result;

                    // HPLoss is read as an arm index; values at or beyond Arms.Count are ignored,
                    // so no arm reacts.
                    if (info.HPLoss < Arms.Count)
                    {
                        var arm = Arms[info.HPLoss];

                        arm.StartHurt(HurtSound);

                        if (arm.HasProjectile)
                        {
                            // The drop uses the result's instigator, which DropArmProjectile
                            // resolves to the projectile's owner when needed.
                            DropArmProjectile(result.Instigator, arm);
                        }
                    }
                    break;
                case (int)GameMessageType.CameraTriggerWaveStart:
                    break;
            }
        }

        /// <summary>
        /// Returns the greatest arm X, but never less than 0, so with no arms, or every arm below
        /// 0, it returns 0.
        /// </summary>
        private float GetFursthestPos()
        {
            float returnPos = 0.0f;
            foreach(var arm in Arms)
            {
                if(arm.Position.X > returnPos)
                {
                    returnPos = arm.Position.X;
                }
            }

            return returnPos;
        }

        /// <inheritdoc/>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            _projectileAnim.Tick(deltaTime);
            foreach (var arm in Arms)
            {

                if (arm.Visible)
                {
                    // Visible arms slide left by Speed units per second; hidden arms stay where
                    // they are.
                    arm.Position = arm.Position.WithX(arm.Position.X - Speed * deltaTime);//For now, simply move in X axis.
                    arm.Tick(deltaTime);

                    if (arm.IsHurt)
                    {
                        // The hurt state ends once its animation has played through once, and the
                        // arm goes back to idle.
                        if (arm.AnimationTime >= _hurtDuration)
                        {
                            arm.StopHurt();
                        }
                        
                    }
                    else
                    {
                        // Clamp idle animation loop.
                        if (arm.AnimationTime >= _idleDuration)
                            arm.AnimationTime -= _idleDuration;
                    }
                }
            }

            foreach (var arm in Arms)
            {
                // Arms run through in list order and each recycled arm moves at once, so arms
                // checked later in the same tick measure the furthest position with it included.
                if (arm.Position.X < 0 && arm.Visible)
                {
                        if (_camBlockEndCalled) {
                            arm.Visible = false;
                        }
                        else if (NetworkManagerBase.Singleton.IsHost)
                        {
						    // Placing the arm one Spread beyond the furthest arm keeps the spacing
						    // even at the back of the line.
						    arm.Position = arm.Position.WithX(GetFursthestPos() + Spread);
						    arm.StopHurt();
						    if (_projectileStats != null)
						    {
							    // Uses the pre-rolled value, then rolls the next one, so the value
							    // sent in packets is always the one used next.
							    arm.HasProjectile = _nextRand < OddsOfHavingProjectile;
							    _nextRand = ParisMath.GetRandom(0, 1f);
						    }
                            ForceNetworkSync = true;
                        }
                }
            }
        }

        private void SetupArms()
        {
            // Rebuilds the arm list from the current Width and Spread, dropping any hurt state,
            // hit records and positions.
            Arms.Clear();

            var armCount = (int)((float)Width / (float)Spread) + 1;
            var position = Vector3.Zero;
            for (int a = 0; a < armCount; a++)
            {
                var arm = new AssemblyLineArm();
                arm.Position = position;
                if (_projectileStats != null)
                {
                    // Each arm's projectile is rolled on its own against OddsOfHavingProjectile.
                    arm.HasProjectile = ParisMath.GetRandom(0, 1f) < OddsOfHavingProjectile;
                }
                Arms.Add(arm);
                position.X += Spread;
            }
        }

        /// <inheritdoc/>
        public override Rectangle GetSelectionZone()
        {
            var selectionColl = base.GetSelectionZone();
            var currentFrame = Animator.GetCurrentFrameRect(false);
            return selectionColl
                .WithWidth(Width)
                .WithX((int)Position.X + currentFrame.X);
        }

        /// <inheritdoc/>
        public override CollisionFlag GetVulnerabilityBoxType(int index)
        { 
            return CollisionFlag.Hurt;
        }

        /// <inheritdoc/>
        public override int GetVulnerabilityBoxCount()
        {
            return Arms.Count;
        }

        /// <inheritdoc/>
        public override Range Get3DVulnerabilityBoxDepth(int index)
        {
            // Every arm uses the same depth band, shifted by the trap's Y.
            return VulnerabilityBoxDepth.Offset(Position.Y);
        }

        /// <inheritdoc/>
        public override Rectangle GetVulnerabilityBox(int index, bool global = true)
        {
            // All arms share the animator's first box in local space, moved by the arm's offset
            // and, when global, by the trap's Position.
            var vulAnimator = Animator.GetVulnerabilityBox(0, false);
            var offset = Arms[index].Position.To2D();
            if (global) offset += Position.To2D();
            vulAnimator = vulAnimator.WithPosition(new Vector2(vulAnimator.X, vulAnimator.Y) + offset);
            return vulAnimator;
        }

        /// <summary>
        /// Create attack info for enemy which attack this object.
        /// </summary>
        /// <param name="attacker">Attacker object.</param>
        /// <param name="attackBoxIndex">Attacker attack box index.</param>
        /// <param name="damageInfoEx">Damage info used by this attack.</param>
        /// <param name="vulnerabilityBoxIndex">This object vulnerable box index.</param>
        /// <returns></returns>
        protected AttackResultEx CreateDefaultAttackResult(GameObject2d attacker,
            int attackBoxIndex,
            DamageInfoEx damageInfoEx,
            int vulnerabilityBoxIndex)
        {
            var attackerBox = Rectangle.Empty;

            // Without an attacker the attack box stays empty, so Overlap is empty too.
            if (attacker != null)
                attackerBox = Character.GetAdjustedIncomingAttackBox(
                    Scene?.Is3D ?? true, Position.Y,
                    attacker.Position.Y,
                    attacker.GetAttackBox(attackBoxIndex, true));

            var thisBox = GetVulnerabilityBox(vulnerabilityBoxIndex);

            // Normal/reaction with direction adjusted for attack condition.
            var dirReact = Character.GetAdjustedHitDirectionReaction(damageInfoEx);

            return new AttackResultEx(this, damageInfoEx)
            {
                Overlap = Rectangle.Intersect(thisBox, attackerBox),
                Normal =
                    Vector3.UnitX *
                    AttackResultEx.GetHitDirection(
                        dirReact, damageInfoEx?.Owner,
                        this,
                        Math.Sign(Position.X - attacker.Position.X)),
            };
        }

        /// <inheritdoc/>
        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            // The vulnerability box index doubles as the arm index, since GetVulnerabilityBoxCount
            // returns one box per arm.
            AssemblyLineArm info = Arms[vulnerabilityBoxIndex];

            // Prepare result.
            if (attacker.HasAuthority)
            {

                // A hurt arm can't be hit again until its hurt animation ends; the arm's own hit
                // record is checked after the object-wide ignore rules.
                if (info.IsHurt || ShouldIgnoreAttack(dmg)
                    || info.ShouldProcessHit(dmg)) return AttackResult.Unaffected;

                DamageInfoEx damageInfoEx = dmg as DamageInfoEx;
                var result = CreateDefaultAttackResult(attacker,
                   attackBoxIndex, damageInfoEx,
                   vulnerabilityBoxIndex);

                // The hit is recorded before the message is sent, so the same attack landing again
                // on this arm is filtered out.
                info.AddHitToProcessed(dmg);

                {
                    // Send message.
                    SendMessage(this, (int)GameMessageType.AttackResult,
                        new AttackResultExtraInfo(result, 0, vulnerabilityBoxIndex, false, Position, HorizontalFlipped, 0));

                    return result;
                }
            }
            else
            {
                // Without authority the hit is only recorded, which keeps the per-arm record in
                // step without producing a result locally.
                info.AddHitToProcessed(dmg);
                return AttackResult.Unaffected;
            }
        }

        private void DropArmProjectile(GameObject2d attacker, AssemblyLineArm info)
        {
            GameObject2d actualAttacker = attacker;
            // A projectile's owner is credited, so authority checks and the spawned projectile
            // refer to the one who fired it.
            if (attacker is Projectile proj)
            {
                actualAttacker = proj.Owner;
            }
            // The host spawns unless the attacker is a player it lacks authority over; a client
            // spawns only for a player it has authority over.
            if ((NetworkManagerBase.Singleton.IsHost &&
                    !(actualAttacker is Player p && !p.HasAuthority)) ||
                (!NetworkManagerBase.Singleton.IsHost &&
                    actualAttacker is Player p2 && p2.HasAuthority))
            {
                // The anchor's 2D Y maps to negative Z, and the projectile starts moving along Z.
                Vector3 projectilePos = Position + info.Position + new Vector3(_projectileOffset.X, 0, -_projectileOffset.Y);
                Vector3 velocity = Vector3.UnitZ;

                Projectile.Spawn(actualAttacker, _projectileStats, projectilePos, velocity, new GameObject2d[] { this });
            }
            // Cleared on every machine, spawned or not, so the arm stops drawing its projectile.
            info.HasProjectile = false;
        }

        /// <inheritdoc/>
        public override void RenderShadow()
        {
            float shadowPriority = GetRenderFlatPriority();
            foreach (AssemblyLineArm info in Arms)
            {
                if (info.Visible)
                {
                    // Each arm picks its frame from its own clock and state, since they all share
                    // one Animator.
                    int frameID = Animator.GetFrameIDAtTime(info.AnimationTime, info.IsHurt ? Hurt.GetAnimID() : Idle.GetAnimID());
                    Vector2 posOffset = info.Position.To2D() + Position.To2D();

                    // The shared Animator's animation, frame and position are set for each arm
                    // before its shadow renders, and are left at the last visible arm's values.
                    Animator.CurrentAnimationID = info.IsHurt ? Hurt.GetAnimID() : Idle.GetAnimID();
                    Animator.CurrentFrameID = frameID;
                    Animator.SetPosition(posOffset);
                    _shadow.ObjectPosition = info.Position + Position;
                    _shadow.UpdateShadowPosition();

                    _shadow.Render(shadowPriority);
                }
            }
        }

        /// <inheritdoc/>
        public override void Render()
        {
            float renderPriority = GetRenderPriority();
            foreach (AssemblyLineArm info in Arms)
            {
                if (info.Visible)
                {
                    // Both the frame and the animation depend on the arm's hurt state, so arms hit
                    // at different times animate out of step.
                    int frameID = Animator.GetFrameIDAtTime(info.AnimationTime, info.IsHurt ? Hurt.GetAnimID() : Idle.GetAnimID());
                    Vector2 posOffset = info.Position.To2D() + Position.To2D();
                    Animator.Render(posOffset, renderPriority, info.IsHurt ? Hurt.GetAnimID() : Idle.GetAnimID(), frameID);

                    if (info.HasProjectile)
                    {
                        // The held projectile is drawn at the arm's anchor offset with the same
                        // priority as the arm.
                        _projectileAnim.Render(posOffset + _projectileOffset, renderPriority);
                    }
                }
            }
        }


        /// <inheritdoc/>
        public override void RenderEditor()
        {
            base.RenderEditor();

            // Update arms count.
            if (ArmCount != Arms.Count)
                SetupArms();

            // Render arms.
            var renderer = Renderer.Singleton;
            foreach (var arm in Arms)
            {
                // Each arm is marked by a red ellipse at its offset from the trap.
                renderer.DrawEllipse(arm.Position.ToVector2() + Position2D, new Vector2(20, 10), Color.Red, 0);
            }
        }

        /// <summary>
        /// Arm order is the vulnerability box order and the order used in packets.
        /// </summary>
        private List<AssemblyLineArm> Arms { get; set; } = new List<AssemblyLineArm>();

        [GameObjectAttributes,
         Category(ASSEMBLY_LINE_CATEGORY)]
        public int Width { get; set; } = 500;

        [GameObjectAttributes,
         Category(ASSEMBLY_LINE_CATEGORY)]
        public int Spread { get; set; } = 120;

        [GameObjectAttributes,
         Category(ASSEMBLY_LINE_CATEGORY)]
        public float Speed { get; set; } = 100;

        [GameObjectAttributes,
         Category("Animation")]
        public AnimationID Idle { get; set; } = new AnimationID();

        [GameObjectAttributes,
         Category("Animation")]
        public AnimationID Hurt { get; set; } = new AnimationID();

        [GameObjectAttributes,
         Category("Combat"),
         Description("")]
        public Range VulnerabilityBoxDepth { get; set; } = GameSettings.Singleton.DefaultVulnerabilityDepth;

        [GameObjectAttributes,
         Category("Combat"),
         Description("Projectile attack to apply on hurt.")]
        public AttackID ProjectileAttackOnHurt { get; set; } = new AttackID();

        /// <summary>
        /// Stays null in editor mode or when the attack is not a projectile attack. In either case
        /// no arm carries or drops a projectile.
        /// </summary>
        private ProjectileAttackStats _projectileStats;

        [GameObjectAttributes,
         Category("Combat"),
         Description("Chance of having a projectile at the end(0.0 to 1.0).")]
        public float OddsOfHavingProjectile { get; set; } = 0.5f;

        [GameObjectAttributes,
         Category("Sound"),
         Description("The sound to play when hit.")]
        public SoundID HurtSound { get; set; } = new SoundID();

        private Vector2 _projectileOffset = Vector2.Zero;
        private Animator2d _projectileAnim = new Animator2d();

        const string ASSEMBLY_LINE_CATEGORY = "Assembly Line";
        private float _idleDuration;
        private float _hurtDuration;

        /// <summary>
        /// Set by CameraTriggerEnd and cleared by Reset.
        /// </summary>
        private bool _camBlockEndCalled;

        private float _nextRand;
    }
}
