/*
 * Modok is a boss that moves between four corner positions and picks a different attack depending
 * on where it stands. Spawning picks the first corner and Reposition walks there under permanent
 * armor. Seeking then hands over to Idle, where the attack is chosen. TryGetAttackChoiceModifiers
 * forces bouncing crystals at the bottom corners and the mind barrage at the top ones, and either
 * attack's exit arms a flag that makes the next pick a mobile blades attack. That attack first
 * runs a lane switch to ground, between-lane or flying height. Two blade projectiles then swing
 * sinusoidally while Modok crosses to a new corner, are killed, and the state returns to Seek. The
 * authority picks the random positions and raises replicate flags, which the packet methods send
 * so that other peers follow the same choices.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Attributes;
using Paris.Engine.GameObject;
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.Helper;
using Paris.Engine.FSM;
using Paris.Game.Actor;
using Paris.Game.Combat;
using Paris.Game.Attacks;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    /// <summary>
    /// States and attack kinds below are plain enums cast to byte when handed to _fsm or compared
    /// with attack indices, so their numeric values are what links them to the base enemy
    /// machinery.
    /// </summary>
    public class Modok : Boss
    {
        /// <summary>
        /// The combat ring layers under the names Modok gives them: the front ring is the close one.
        /// </summary>
        private static class CombatRingLayers
        {
            /// <summary>
            /// StateRoaming compares _combatRingLayer against this, so Modok only tries to select
            /// an attack while it holds a close ring layer.
            /// </summary>
            public const CombatRingLayer Front = CombatRingLayer.Close;
        }

        #region Configurable vars

        /// <summary>
        /// Delay before Modok starts moving on Mobile Blades attack (in seconds)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Delay before Modok starts moving on Mobile Blades attack")]
        public float MobileBladesStaticDuration { get; set; } = 0.8f;

        /// <summary>
        /// Delay before Modok starts moving on enraged Mobile Blades attack (in seconds)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Delay before Modok starts moving on enraged Mobile Blades attack")]
        public float MobileBladesStaticEnragedDuration { get; set; } = 0.6f;

        /// <summary>
        /// Delay before blades are pulled back after reaching destination
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Delay before blades are pulled back after reaching destination when enraged")]
        public float MobileBladesRecoveryDuration { get; set; } = 0.4f;

        /// <summary>
        /// Delay before blades are pulled back after reaching destination when enraged
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Delay before blades are pulled back after reaching destination")]
        public float MobileBladesRecoveryEnragedDuration { get; set; } = 0.2f;

        /// <summary>
        /// After recovery duration, time to let the blades disappear before ending the attack
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("After recovery duration, time to let the blades disappear before ending the attack")]
        public float MobileBladesDisappearDuration { get; set; } = 0.3f;

        /// <summary>
        /// Angle position of ground MobileBlades (in degrees)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Angle position of ground MobileBlades (in degrees)")]
        public int MobileBladesAnglePositionGround { get; set; } = -45;

        /// <summary>
        /// Angle position of between lane MobileBlades (in degrees)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Angle position of between lane MobileBlades (in degrees)")]
        public int MobileBladesAnglePositionBetween { get; set; }

        /// <summary>
        /// Angle position of fly MobileBlades (in degrees)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Angle position of fly MobileBlades (in degrees)")]
        public int MobileBladesAnglePositionFly { get; set; } = 45;

        /// <summary>
        /// Angle amplitude of ground & fly MobileBlades rotation (in degrees)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Angle amplitude of ground & fly MobileBlades rotation (in degrees)")]
        public int MobileBladesAngleAmplitudeGroundFly { get; set; } = 25;

        /// <summary>
        /// Angle amplitude of between lane MobileBlades rotation (in degrees)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Angle amplitude of between lane MobileBlades rotation (in degrees)")]
        public int MobileBladesAngleAmplitudeBetween { get; set; } = 60;

        /// <summary>
        /// Duration in second of a MobileBlades rotation (up > down > up)
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_MODOK)]
        [Description("Duration in second of a MobileBlades rotation (up > down > up)")]
        public float MobileBladesRotationPeriod { get; set; } = 1f;

        /// <summary>
        /// This is a plain field rather than an attribute-exposed property, so it cannot be tuned
        /// like the values above. StateLaneSwitchToStartAction loads it into _localTimer once the
        /// between-lane height is reached, so Modok pauses this long before the blades attack
        /// starts.
        /// </summary>
        float _betweenLanePostWaitTime = 0.3f;

        #endregion

        #region Attributes

        /// <summary>
        /// These trail colors are applied to every BurstProjectile that Modok shoots locally as
        /// bouncing crystals and to every BurstProjectile that reaches it from the network.
        /// </summary>
        List<Color> powerProjTrailColors = new List<Color>()
            {
                new Color(252, 186, 213),
                new Color(255, 105, 223),
                new Color(255, 62, 122),
            };

        /// <summary>
        /// Starting at 34 gives these four states the ids 34 to 37; the same values are cast to
        /// byte for every _fsm.IsInState and ChangeState call in this class.
        /// </summary>
        protected enum ModokState
        {
            Reposition = 34,
            LaneSwitchToStartAction,
            MobileBlades,
            BouncingCrystals,
        }
        /// <summary>The attack state under the name this file uses: the mind barrage is the enemy's ranged attack.</summary>
        protected new enum EnemyAttackState
        {
            /// <summary>
            /// Init filters RangedAttacks by this index to build the mind barrage list, and
            /// StateAttackRanged is the state that plays it.
            /// </summary>
            RangedAttack = Enemy.EnemyAttackState.AttackRanged,
        }

        protected enum ModokAttackState
        {
            /// <summary>
            /// BouncingCrystals follows as 10. Both are matched against EnemyAttackState.Index in
            /// Init and StartEnemyAttack, and are mapped to their ModokState in
            /// GetStateByEnemyAttackState.
            /// </summary>
            MobileBlades = 9,
            BouncingCrystals
        }
        /// <summary>
        /// GetRandomPosition draws from these four values, each is sent as one byte, and
        /// GetDestinationFromPosition turns each into an attack position.
        /// </summary>
        protected enum ModokPosition
        {
            TopLeft = 0,
            TopRight = 1,
            BottomLeft = 2,
            BottomRight = 3,
        }
        /// <summary>
        /// None means no blades are spawned and no height change is made, but the movement part of
        /// the blades attack still runs. Values go over the network as one byte.
        /// </summary>
        protected enum ModokMobileBladesPosition
        {
            None = 0,
            Ground = 1,
            Between = 2,
            Fly = 3
        }

        /// <summary>
        /// This is the shared Category value that groups all of Modok's tunable properties under
        /// one heading.
        /// </summary>
        protected const string CATEGORY_BOSS_MODOK = "Boss - Modok";

        /// <summary>
        /// This is the corner targeted by the next Reposition or blades movement. It also decides
        /// whether crystals or the mind barrage is favoured and which way crystals are fired.
        /// </summary>
        Modok.ModokPosition _nextPosition;
        Vector2 _destination;

        /// <summary>
        /// This is set on entering Reposition or MobileBlades and cleared on arrival. While it is
        /// true, StartMoveToPosition keeps the previous _destination, so a move that was cut short
        /// resumes toward the same point.
        /// </summary>
        bool _repositionInterrupted;
        bool _reachedDestination;
        /// <summary>
        /// This holds the _localTimer value at arrival in MobileBlades. The recovery and disappear
        /// delays are measured from it.
        /// </summary>
        float _reachDestinationTime;
        /// <summary>
        /// This guards KillBlades so that the blade projectiles are killed only once per blades
        /// attack; it is reset on the blades Enter step.
        /// </summary>
        bool _bladesKilled;

        /// <summary>
        /// This holds the blades attack while the lane switch runs. It is consumed by
        /// base.StartEnemyAttack and cleared on the lane switch Exit step.
        /// </summary>
        EnemyAttackSettings _laneSwitchNextAttack;
        bool _isOnRightLane;
        /// <summary>
        /// This records whether Modok was flying when a between-lane switch began, which tells the
        /// update whether it is climbing to the target height or descending to it.
        /// </summary>
        bool _wasFlying;

        /// <summary>
        /// This is set when a crystals or mind barrage attack exits and cleared when a blades
        /// attack starts, so attack types alternate with blades in between.
        /// </summary>
        bool _selectMobileBladesAttack;
        Modok.ModokMobileBladesPosition _bladesPos;
        /// <summary>
        /// The target Z for the Between lane is floor height plus half the flight offset; for
        /// example, floor 0 and offset 100 give 50. It is reset to 0 on the blades Exit step.
        /// </summary>
        float _betweenLaneHeight;
        Projectile _bladeProjLeft;
        Projectile _bladeProjRight;
        /// <summary>
        /// These are in radians. The right blade uses the start angle and the left one mirrors it
        /// as π minus the start angle.
        /// </summary>
        float _bladeStartAngle;
        float _bladeAngleAmplitude;

        /// <summary>
        /// Init builds these lists from the configured attacks. TryGetAttackChoiceModifiers checks
        /// membership with Contains to boost one group.
        /// </summary>
        List<EnemyAttackSettings> _bouncingCrystalsAttacks;
        List<EnemyAttackSettings> _mindBarrageAttacks;
        List<EnemyAttackSettings> _mobileBladesAttacks;
        /// <summary>
        /// ShootProjectileAttack compares by reference against this to recognise crystal shots.
        /// </summary>
        ProjectileAttackStats _bouncingCrystalsProjStats;

        /// <summary>
        /// The authority sets these when it picks new values. WritePacketInternal sends each value
        /// once and clears the flag, and ShouldUpdateNetwork stays true while either flag is set.
        /// </summary>
        bool _replicateBladesPos;
        bool _replicateNextPos;

        /// <summary>
        /// Facing the target is suppressed while moving in these states, because
        /// UpdateMoveToPosition faces the destination itself each frame.
        /// </summary>
        protected override bool CanFaceTarget => base.CanFaceTarget && !_fsm.IsInState((byte)ModokState.MobileBlades) &&
                !_fsm.IsInState((byte)ModokState.Reposition);

        public override bool ShouldUpdateNetwork => base.ShouldUpdateNetwork || _replicateBladesPos || _replicateNextPos;

        #endregion

        #region Init

        /// <summary>
        /// In the editor the lists stay null. Outside it, First() throws on an empty sequence, so
        /// at least one bouncing crystals attack with an attack entry and a projectile step must be
        /// configured.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (!ContextManager.Singleton.EditorMode)
            {
                _bouncingCrystalsAttacks = RangedAttacks.Where(attack => attack.EnemyAttackState.Index == (int)ModokAttackState.BouncingCrystals).ToList();
                _mindBarrageAttacks = RangedAttacks.Where(attack => attack.EnemyAttackState.Index == (int)EnemyAttackState.RangedAttack).ToList();
                // A blades attack may be set up as ranged or as melee. Union merges both lists and
                // drops duplicates before filtering by index.
                _mobileBladesAttacks = RangedAttacks.Union(MeleeAttacks).Where(attack => attack.EnemyAttackState.Index == (int)ModokAttackState.MobileBlades).ToList();
                // The crystal projectile stats are taken from the first crystals attack's first
                // attack entry and its first projectile step.
                _bouncingCrystalsProjStats = _bouncingCrystalsAttacks.First().AttackList.First().AttackID.GetAttack<EnemyAttackStats>()
                                                               .ProjectileAttackSteps.First().ProjectileAttack;
            }
        }

        /// <summary>
        /// Only flags are cleared here. _nextPosition survives a reset, so the next
        /// GetRandomPosition still avoids the last corner.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _repositionInterrupted = false;
            _selectMobileBladesAttack = false;
            _replicateBladesPos = false;
            _replicateNextPos = false;
        }

        #endregion

        #region Methods

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();
            LinkMessage((uint)MessageTypes.Spawning);
        }

        protected override void AddStates()
        {
            base.AddStates();
            _fsm.AddState(new State(StateReposition));
            _fsm.AddState(new State(StateLaneSwitchToStartAction));
            _fsm.AddState(new State(StateMobileBlades));
            _fsm.AddState(new State(StateBouncingCrystals));
        }

        /// <summary>
        /// The packet layout is a bool, then a byte for the blades position and a float for the
        /// flying switch timer if that bool is set. Next come a bool and a byte for the next
        /// position if it is set, and then the base data. ReadPacketInternal must read the fields
        /// in exactly this order.
        /// </summary>
        protected override void WritePacketInternal(BinaryWriter packetWriter, bool forGameSync)
        {
            // The flag is written even when false so that the reader always knows whether the
            // optional fields follow.
            packetWriter.Write(_replicateBladesPos);
            if (_replicateBladesPos)
            {
                packetWriter.Write((byte)_bladesPos);
                packetWriter.Write(_switchFlyingToTargetDelayTimer);
                _replicateBladesPos = false;
            }
            packetWriter.Write(_replicateNextPos);
            if (_replicateNextPos)
            {
                packetWriter.Write((byte)_nextPosition);
                _replicateNextPos = false;
            }
            base.WritePacketInternal(packetWriter, forGameSync);
        }

        /// <summary>
        /// This mirrors WritePacketInternal field by field; a value whose flag is false keeps its
        /// previous local value.
        /// </summary>
        protected override void ReadPacketInternal(BinaryReader packetReader, bool forGameSync)
        {
            bool receivedBladesPos = packetReader.ReadBoolean();
            if (receivedBladesPos)
            {
                _bladesPos = (Modok.ModokMobileBladesPosition)packetReader.ReadByte();
                _switchFlyingToTargetDelayTimer = packetReader.ReadSingle();
            }
            bool receivedNextPos = packetReader.ReadBoolean();
            if (receivedNextPos)
            {
                _nextPosition = (ModokPosition)packetReader.ReadByte();
            }
            base.ReadPacketInternal(packetReader, forGameSync);
        }

        #endregion

        #region Tick

        /// <summary>
        /// While Modok is flying and rising, outside attack states, the jump-up animation is shown.
        /// Once it stops rising, jump-up is swapped for the flying idle. Checking the current
        /// animation ID first keeps either animation from restarting every frame.
        /// </summary>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (IsFlying)
            {
                if (((BodyComponent.Displacement.Speed.Z > 0) && !IsStateAttackState((EnemyState)_fsm.CurrentState)))
                {
                    if (Animator.CurrentAnimationID != JumpUpAnim.GetAnimID())
                        PlayAnimation(JumpUpAnim.ID, false, 1f);
                }
                else
                {
                    if (Animator.CurrentAnimationID == JumpUpAnim.GetAnimID())
                        PlayAnimation(IdleAnimFlying.ID, false, 1f);
                }
            }
        }
        #endregion

        #region spawn

        /// <summary>
        /// On peers without authority the blades arrive as network projectiles. The first one
        /// matching the current attack's projectile becomes the right blade and the second becomes
        /// the left. For example, a start angle of π/4 gives the right blade π/4 and the left one
        /// 3π/4.
        /// </summary>
        protected override void OnProjectileSpawnedFromNetwork(Projectile projectile)
        {
            if (_fsm.IsInState((byte)ModokState.MobileBlades) && projectile.CurrentAttack == CurrentAttack.ProjectileAttackSteps.First().ProjectileAttack)
            {
                if (_bladeProjRight == null)
                {
                    _bladeProjRight = projectile;
                    _bladeProjRight.Animator.Rotation = _bladeStartAngle;
                }
                else if (_bladeProjLeft == null)
                {
                    _bladeProjLeft = projectile;
                    _bladeProjLeft.Animator.Rotation = - _bladeStartAngle + (float)Math.PI;
                }
            }
            base.OnProjectileSpawnedFromNetwork(projectile);
            // Burst projectiles received here get the same trail colors as those shot locally.
            if(projectile is BurstProjectile bursProjectile)
            {
                bursProjectile.TrailColors = powerProjTrailColors;
            }
        }

        #endregion

        #region Set State

        protected override bool IsStateAttackState(EnemyState state)
        {
            // Both Modok attack states count as attacks, which among other things stops Tick from
            // playing the jump-up animation during them.
            if (state == (EnemyState) ModokState.MobileBlades || state == (EnemyState) ModokState.BouncingCrystals)
                return true;
            return base.IsStateAttackState(state);
        }

        public override List<string> GetAttackStateNames()
        {
            List<string> attackStateNames = base.GetAttackStateNames();
            GetAttackStateNamesAddStates(attackStateNames, typeof(ModokAttackState));
            return attackStateNames;
        }

        /// <summary>
        /// This is a byte-to-byte translation from the attack kinds 9 and 10 to the states 37 and
        /// 38; any other value falls through to the base mapping.
        /// </summary>
        protected override byte GetStateByEnemyAttackState(byte state)
        {
            switch ((ModokAttackState)state)
            {
                case ModokAttackState.MobileBlades:
                    return (byte)ModokState.MobileBlades;
                case ModokAttackState.BouncingCrystals:
                    return (byte)ModokState.BouncingCrystals;
                default:
                    return base.GetStateByEnemyAttackState(state);
            }
        }

        #endregion

        #region Set next attack

        /// <summary>
        /// A blades attack does not enter its state directly; it is parked in _laneSwitchNextAttack
        /// and the lane switch starts it once Modok is at the right height. The lane switch Enter
        /// step picks _bladesPos again on the authority and replicates that value.
        /// </summary>
        protected override bool StartEnemyAttack(EnemyAttackSettings atk)
        {
            if (atk.EnemyAttackState.Index == (int)ModokAttackState.MobileBlades)
            {
                _selectMobileBladesAttack = false;
                _bladesPos = GetRandomBladesPosition();
                _laneSwitchNextAttack = atk;
                _fsm.ChangeState((byte)ModokState.LaneSwitchToStartAction);
                return true;
            }
            return base.StartEnemyAttack(atk);
        }
        #endregion

        #region Interruptable reactions

        public override bool CheckCornered()
        {
            // Modok never reports itself as cornered.
            return false;
        }
        #endregion

        #region Hit reactions

        /// <summary>
        /// The priority order is: a grudge reaction defers to the base logic; then a pending blades
        /// pick boosts blades by 100 and rejects everything else; otherwise a bottom corner boosts
        /// crystals and a top corner boosts the mind barrage. For example, at BottomRight with the
        /// blades flag clear, a mind barrage setting returns false with modifier 0.
        /// </summary>
        public override bool TryGetAttackChoiceModifiers(EnemyAttackSettings setting, out int chanceModifier)
        {
            chanceModifier = 0;
            if (_grudgeReactionActive)
            {
                return base.TryGetAttackChoiceModifiers(setting, out chanceModifier);
            }
            if (_selectMobileBladesAttack)
            {
                if (_mobileBladesAttacks.Contains(setting))
                {
                    chanceModifier = 100;
                    return true;
                }
                return false;
            }
            if ((_nextPosition == ModokPosition.BottomLeft) || (_nextPosition == ModokPosition.BottomRight))
            {
                if (_bouncingCrystalsAttacks.Contains(setting))
                {
                    chanceModifier = 100;
                    return true;
                }
            }
            else
            {
                if (_mindBarrageAttacks.Contains(setting))
                {
                    chanceModifier = 100;
                    return true;
                }
            }
            return false;
        }

        //Exclude shake on preventStagger
        public override bool StartStagger(Character staggerInstigator)
        {
            // While armored, Modok neither shakes nor staggers, and false is returned before the
            // base call.
            if (IsCurrentlyArmored)
                return false;
            StartStaggerShake();
            return base.StartStagger(staggerInstigator);
        }

        #endregion

        #region Projectile Spawn

        protected override Projectile ShootProjectileAttack(Character.ProjectileSpawnInfo projectileSpawnInfo)
        {
            // Crystals are detected by reference equality with the stats cached in Init; all other
            // projectiles go to the base spawner.
            if (projectileSpawnInfo.ProjectileAttack == _bouncingCrystalsProjStats)
            {
                Vector3 spawnPos = GetProjectileSpawnPosition(projectileSpawnInfo);
                double rad = 0;
                // Direction is (cos, -sin, 0). At BottomLeft a draw of -π/4 gives about (0.71,
                // 0.71), and at BottomRight -3π/4 gives about (-0.71, 0.71), a mirror image. At
                // the top corners rad stays 0, giving (1, 0, 0).
                if (_nextPosition == ModokPosition.BottomLeft)
                {
                    rad = ParisMath.GetRandom(-Math.PI / 8, -Math.PI * 3 / 8);
                }
                else if (_nextPosition == ModokPosition.BottomRight)
                {
                    rad = ParisMath.GetRandom(-Math.PI * 5 / 8, -Math.PI * 7 / 8);
                }
                Vector3 spawnDir = new Vector3((float)Math.Cos(rad), -(float)Math.Sin(rad), 0);

                Projectile nb = ShootProjectileAttack(projectileSpawnInfo, spawnPos, spawnDir);

                if (nb is BurstProjectile burstProjectile)
                {
                    burstProjectile.TrailColors = powerProjTrailColors;
                }
                return nb;
            }
            return base.ShootProjectileAttack(projectileSpawnInfo);
        }

        #endregion

        #region Specific Utilities

        /// <summary>
        /// The loop rerolls until the draw differs from the current _nextPosition, so two
        /// consecutive picks are never the same corner.
        /// </summary>
        protected ModokPosition GetRandomPosition()
        {
            ModokPosition nextPos = _nextPosition;
            do
            {
                Array boss1NextPosValues = Enum.GetValues(typeof(Modok.ModokPosition));
                int nextPosID = ParisMath.GetRandom(0, boss1NextPosValues.Length - 1);
                nextPos = (Modok.ModokPosition)boss1NextPosValues.GetValue(nextPosID);
            }
            while (nextPos == _nextPosition);
            return nextPos;
        }

        /// <summary>
        /// Unlike corners, this may repeat and may return None, which means a blades attack without
        /// blades.
        /// </summary>
        protected Modok.ModokMobileBladesPosition GetRandomBladesPosition()
        {
            Array boss1BladesPosValues = Enum.GetValues(typeof(Modok.ModokMobileBladesPosition));
            int bossBladesPosID = ParisMath.GetRandom(0, boss1BladesPosValues.Length - 1);
            return (Modok.ModokMobileBladesPosition)boss1BladesPosValues.GetValue(bossBladesPosID);
        }

        protected Vector2 GetDestinationFromPosition(ModokPosition modokPos)
        {
            switch (modokPos)
            {
                case ModokPosition.TopLeft:
                    return AttackPositionTopLeft;
                case ModokPosition.TopRight:
                    return AttackPositionTopRight;
                case ModokPosition.BottomLeft:
                    return AttackPositionBottomLeft;
                case ModokPosition.BottomRight:
                    return AttackPositionBottomRight;
                // Any value outside the four corners falls back to the center attack position.
                default:
                    return AttackPositionCenter;
            }
        }

        /// <summary>
        /// When _repositionInterrupted is still true from a move that did not arrive, _destination
        /// is left as it was instead of being recomputed from _nextPosition.
        /// </summary>
        public void StartMoveToPosition()
        {
            if (!_repositionInterrupted)
            {
                _destination = GetDestinationFromPosition(_nextPosition);
            }
            StartIdleMovement();
            PlayAnimation(GetIdleAnim(), false, 1f);
        }

        /// <summary>
        /// This returns true once within 6 units, because 36 is 6 squared. For example, an offset
        /// of (3, 4) gives 25, which counts as arrived, while (6, 1) gives 37, which keeps moving.
        /// Far away it seeks; close in it walks at walk speed scaled by CurrentMovementSpeedFactor.
        /// </summary>
        public bool UpdateMoveToPosition()
        {
            Vector2 deltaPos = _destination - Position2D;
            Vector2 deltaPosNormalize = deltaPos.NormalizedOrZero();
            float squaredDistToDestination = deltaPos.LengthSquared();

            Face(_destination);

            //inertia
            if (squaredDistToDestination >= 36)
                SeekInDirection(deltaPosNormalize);
            else
            {
                MoveInDirection(deltaPosNormalize, WalkSpeed * CurrentMovementSpeedFactor, WalkAcceleration * CurrentMovementSpeedFactor, false);
            }

            if (squaredDistToDestination < 36)
            {
                // The authority snaps onto the destination and zeroes speed. Other peers only drop
                // the X and Y parts of speed, max speed and acceleration, since multiplying by
                // UnitZ keeps Z alone, and they do not move Position.
                if (HasAuthority)
                {
                    BodyComponent.Displacement.ResetSpeed();
                    Position = new Vector3(_destination, Position.Z);
                }
                else
                {
                    BodyComponent.Displacement.Speed *= Vector3.UnitZ;
                    BodyComponent.Displacement.MaxSpeed *= Vector3.UnitZ;
                    BodyComponent.Displacement.Acceleration *= Vector3.UnitZ;
                }
                return true;
            }
            return false;
        }

        public void StopMoveToPosition()
        {
            StopIdleMovement();
        }

        /// <summary>
        /// The Z max speed scales with how much height is left. With a target of 50, Z 0 gives
        /// ratio 1 and full FlyingZMaxSpeed, while Z 25 gives ratio 0.5 and half speed. The sign of
        /// the max speed sets the direction.
        /// </summary>
        public void UpdateBetweenLanePosition(float deltaTime)
        {
            GameSettings gameSettings = GameSettings.Singleton;
            float heightDif = Math.Abs(Position.Z - _betweenLaneHeight);
            float heightRatio = ParisMath.Clamp(heightDif / _betweenLaneHeight, 0, 1);
            float speedZ = gameSettings.FlyingZMaxSpeed * heightRatio;
            float accelZ = gameSettings.FlyingZAcceleration;
            bool isMovingUp = _betweenLaneHeight > Position.Z;

            // If this frame's Z step would pass the remaining height difference, Modok snaps to
            // the target height instead of overshooting.
            if (Math.Abs(BodyComponent.Displacement.Speed.Z * deltaTime) > heightDif)
            {
                Position = Position.WithZ(_betweenLaneHeight);
                return;
            }
            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(isMovingUp ? speedZ : -speedZ);
            BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(accelZ);
            return;
        }
        /// <summary>
        /// Both the end of recovery and the state Exit call this; the flag makes the second call do
        /// nothing, and the null-conditional calls allow for blades that never spawned.
        /// </summary>
        private void KillBlades()
        {
            if (!_bladesKilled)
            {
                _bladeProjRight?.Kill();
                _bladeProjLeft?.Kill();
                _bladeProjRight = null;
                _bladeProjLeft = null;
                _bladesKilled = true;
            }
        }

        #endregion

        #region States

        /// <summary>
        /// The base spawning logic runs first. On Enter the authority picks the first corner to
        /// walk to and marks it for replication.
        /// </summary>
        protected override void StateSpawning(StateStep stateStep, float deltaTime)
        {
            base.StateSpawning(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Enter:
                    if (HasAuthority)
                    {
                        _nextPosition = GetRandomPosition();
                        _replicateNextPos = true;
                    }
                    break;
                case StateStep.Update:
                    if (HasAuthority)
                    {
                        // When _fsm.HasChanged reports true during spawning, the authority sends
                        // Modok to Reposition.
                        if (_fsm.HasChanged)
                        {
                            _fsm.ChangeState((byte)ModokState.Reposition);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The base seeking logic is not called at all.
        /// </summary>
        protected override void StateSeeking(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Update:
                    // Seeking immediately forwards to the Idle state (where Modok picks its attacks) on the authority.
                    if (HasAuthority)
                        _fsm.ChangeState((byte)EnemyState.Idle);
                    break;
            }
        }

        /// <summary>
        /// This replaces base roaming entirely. Each authority update re-evaluates flying, falls
        /// back to Wander without a target and tries attack selection only in the front ring layer.
        /// It goes to Seek when the selection timer has run out without a ring slot, or when a slot
        /// is held and an attack is ready. A grudge reaction takes precedence over a block counter.
        /// </summary>
        protected override void StateRoaming(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    if (HasAuthority)
                        IsFlying = ShouldBeFlying();
                    TurnToFace(Target);
                    if (Animator.CurrentAnimationName != IdleAnimName)
                        PlayAnimation(IdleAnimName, false, 1f);
                    break;
                case StateStep.Update:
                    if (HasAuthority)
                    {
                        IsFlying = ShouldBeFlying();
                        if (Target == null)
                        {
                            _fsm.ChangeState((byte)EnemyState.Wander);
                            return;
                        }
                        if (_combatRingLayer == CombatRingLayers.Front)
                            TrySelectNextAttack(false);
                        if (_selectNextAttackCheckTimer <= 0 && CombatRingSlot == null)
                        {
                            _fsm.ChangeState((byte)EnemyState.Seek);
                            return;
                        }
                        if (IsGrudgeReactionAvailable)
                            StartGrudgeReaction();
                        else if (IsBlockCounterReactionAvailable)
                            StartBlockCounterReaction();
                        if (CombatRingSlot != null && IsReadyToAttack)
                            _fsm.ChangeState((byte)EnemyState.Seek);
                    }
                    break;
            }
        }

        /// <summary>
        /// On the authority, an attack is selected if none is pending, and a ready attack is
        /// started immediately. The break then skips the base Idle update for that frame.
        /// </summary>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Update:
                    _distanceCheckTimer += deltaTime;
                    UpdateTarget();
                    if (HasAuthority)
                    {
                        if (_selectedNextAttack == null)
                            TrySelectNextAttack(false);
                        if (IsReadyToAttack)
                        {
                            SelectAttackState();
                            break;
                        }
                    }
                    base.StateIdle(stateStep, deltaTime);
                    break;
                default:
                    base.StateIdle(stateStep, deltaTime);
                    break;
            }
        }

        /// <summary>
        /// Permanent armor covers the whole walk and is removed on Exit. Setting
        /// _repositionInterrupted on Enter means that re-entering after an interruption resumes
        /// toward the old destination.
        /// </summary>
        public void StateReposition(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    StartMoveToPosition();
                    HasPermanentArmor = true;
                    _repositionInterrupted = true;
                    break;
                case StateStep.Update:
                    // On arrival the interrupted flag is cleared, the run-end animation is started
                    // if it is not already playing, and the state changes to Seek.
                    if (UpdateMoveToPosition())
                    {
                        _repositionInterrupted = false;
                        if (Animator.CurrentAnimationID != RunEndAnim.GetAnimID())
                        {
                            PlayAnimation(RunEndAnim.ID, false, 1f);
                        }
                        else if (Animator.Finished)
                        {
                            _fsm.ChangeState((byte)EnemyState.Seek);
                        }
                        _fsm.ChangeState((byte)EnemyState.Seek);
                    }
                    break;
                case StateStep.Exit:
                    HasPermanentArmor = false;
                    break;
            }
        }

        /// <summary>
        /// This moves Modok to the height its blades attack needs and then starts that attack.
        /// Armor is on until the start. The authority rerolls the blades position, the flying
        /// switch delay and the next corner, and flags them for replication; the Enter switch below
        /// uses whatever _bladesPos is current.
        /// </summary>
        protected void StateLaneSwitchToStartAction(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    Face(Target);
                    _localTimer = 0;
                    HasArmor = true;
                    _isOnRightLane = false;
                    if (HasAuthority)
                    {
                        _bladesPos = GetRandomBladesPosition();
                        _switchFlyingToTargetDelayTimer = SwitchFlyingToTargetDelayInitial.GetRandomFloat();
                        _nextPosition = GetRandomPosition();
                        _replicateBladesPos = true;
                        _replicateNextPos = true;
                    }
                    switch (_bladesPos)
                    {
                        case Modok.ModokMobileBladesPosition.None:
                            break;
                        // Ground disables flying, clears speed and applies gravity acceleration
                        // and max speed on Z only, so Modok falls until IsOnGround.
                        case Modok.ModokMobileBladesPosition.Ground:
                            IsFlying = false;
                            BodyComponent.Displacement.Speed = Vector3.Zero;
                            BodyComponent.Displacement.Acceleration = new Vector3(0, 0, GravityAcceleration);
                            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
                            break;
                        // Between takes vertical motion out of the flying movement. Its Z physics
                        // are zeroed here and driven by UpdateBetweenLanePosition. A grounded
                        // Modok plays the jump-up animation as it rises.
                        case Modok.ModokMobileBladesPosition.Between:
                            _wasFlying = IsFlying;
                            IsFlying = false;
                            ShouldUpdateFlyingMovement = false;
                            if (!_wasFlying)
                            {
                                PlayAnimation(JumpUpAnim.ID, false, 1f);
                            }
                            _betweenLaneHeight = BodyComponent.FloorHeightIgnoringPits + GameSettings.Singleton.FlightFloorOffset / 2;
                            BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(0);
                            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
                            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(0);
                            break;
                        case Modok.ModokMobileBladesPosition.Fly:
                            IsFlying = true;
                            ShouldUpdateFlyingMovement = true;
                            break;
                    }
                    break;
                case StateStep.Update:
                    switch (_bladesPos)
                    {
                        // None and Ground set no wait time, so with _localTimer at 0 the attack
                        // starts in the same update in which the lane counts as reached.
                        case Modok.ModokMobileBladesPosition.None:
                            _isOnRightLane = true;
                            break;
                        case Modok.ModokMobileBladesPosition.Ground:
                            if (IsOnGround)
                                _isOnRightLane = true;
                            break;
                        case Modok.ModokMobileBladesPosition.Between:
                            if (!_isOnRightLane)
                            {
                                // A Modok that started on the ground climbs while at or below the
                                // target, and one that was flying descends while above it. Once it
                                // crosses the target, it is snapped to the height, its Z physics
                                // are frozen and the post-wait begins.
                                if ((!_wasFlying && _betweenLaneHeight >= Position.Z) || (_wasFlying && _betweenLaneHeight < Position.Z))
                                {
                                    UpdateBetweenLanePosition(deltaTime);
                                }
                                else
                                {
                                    Position = Position.WithZ(_betweenLaneHeight);
                                    BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(0);
                                    BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
                                    BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(0);
                                    _localTimer = _betweenLanePostWaitTime;
                                    _isOnRightLane = true;
                                }
                            }
                            break;
                        case Modok.ModokMobileBladesPosition.Fly:
                            // Fly counts as reached once Z is at least the flight offset above the
                            // floor.
                            if (Position.Z >= GameSettings.Singleton.FlightFloorOffset + BodyComponent.FloorHeightIgnoringPits)
                                _isOnRightLane = true;
                            break;
                    }
                    if (_isOnRightLane)
                    {
                        if (_localTimer > 0)
                            _localTimer -= deltaTime;
                        else
                        {
                            HasArmor = false;
                            if (_laneSwitchNextAttack != null)
                            {
                                // The base version is called because this class's StartEnemyAttack
                                // would divert the blades attack back into this lane switch state.
                                base.StartEnemyAttack(_laneSwitchNextAttack);
                            }
                            else
                            {
                                _fsm.ChangeState((byte)EnemyState.Seek);
                            }
                        }
                    }
                    break;
                case StateStep.Exit:
                    _laneSwitchNextAttack = null;
                    break;
            }
        }

        /// <summary>
        /// This is the blades attack. Modok holds still for the static duration, then walks to the
        /// corner chosen during the lane switch while two blades swing around it. After arrival it
        /// waits for the recovery time, kills the blades, waits the disappear time and returns to
        /// Seek. Enraged values shorten the hold and the recovery.
        /// </summary>
        public void StateMobileBlades(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    StartMoveToPosition();
                    CanSwitchFlyingToTarget = false;
                    _localTimer = 0;
                    _reachedDestination = false;
                    _repositionInterrupted = true;
                    _reachDestinationTime = 0;
                    _bladesKilled = false;
                    ProjectileAttackStats bladeAttackStats = CurrentAttack.ProjectileAttackSteps.First().ProjectileAttack;
                    switch (_bladesPos)
                    {
                        case ModokMobileBladesPosition.Ground:
                            // The conversion is from degrees to radians: for example, -45 gives
                            // about -0.785 and an amplitude of 25 gives about 0.436.
                            _bladeStartAngle = (float)(MobileBladesAnglePositionGround * Math.PI / 180.0);
                            _bladeAngleAmplitude = (float)(MobileBladesAngleAmplitudeGroundFly * Math.PI / 180.0);
                            break;
                        case ModokMobileBladesPosition.Between:
                            _bladeStartAngle = (float)(MobileBladesAnglePositionBetween * Math.PI / 180.0);
                            _bladeAngleAmplitude = (float)(MobileBladesAngleAmplitudeBetween * Math.PI / 180.0);
                            // The between-lane height is re-applied with Z physics frozen, so
                            // Modok hovers at that exact height through the attack.
                            Position = Position.WithZ(_betweenLaneHeight);
                            BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(0);
                            BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
                            BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(0);
                            break;
                        case ModokMobileBladesPosition.Fly:
                            _bladeStartAngle = (float)(MobileBladesAnglePositionFly * Math.PI / 180.0);
                            _bladeAngleAmplitude = (float)(MobileBladesAngleAmplitudeGroundFly * Math.PI / 180.0);
                            break;
                        case ModokMobileBladesPosition.None:
                            break;
                    }
                    // Only the authority spawns blades; other peers pick them up in
                    // OnProjectileSpawnedFromNetwork. Both spawn at Modok's position and are told
                    // apart only by rotation.
                    if (_bladesPos != ModokMobileBladesPosition.None && HasAuthority)
                    {
                        _bladeProjRight = Projectile.Spawn(this, bladeAttackStats, Position, Vector3.Right);
                        _bladeProjLeft = Projectile.Spawn(this, bladeAttackStats, Position, Vector3.Right);
                        _bladeProjRight.Animator.Rotation = _bladeStartAngle;
                        _bladeProjLeft.Animator.Rotation = -_bladeStartAngle + (float)Math.PI;
                    }
                    break;
                case StateStep.Update:
                    _localTimer += deltaTime;
                    float staticDuration = IsEnraged ? MobileBladesStaticEnragedDuration : MobileBladesStaticDuration;
                    float recoveryDuration = IsEnraged ? MobileBladesRecoveryEnragedDuration : MobileBladesRecoveryDuration;
                    if (!_reachedDestination)
                    {
                        // The && keeps the movement update from running until the static delay has
                        // passed.
                        if (_localTimer >= staticDuration && UpdateMoveToPosition())
                        {
                            // The first arrival frame starts the run-end animation and stops idle
                            // movement. When that animation finishes, idle plays and the arrival
                            // time is recorded.
                            if (Animator.CurrentAnimationID != RunEndAnim.GetAnimID())
                            {
                                PlayAnimation(RunEndAnim.ID, false, 1f);
                                StopMoveToPosition();
                            }
                            else if (Animator.Finished)
                            {
                                PlayAnimation(GetIdleAnim(), false, 1f);
                                _repositionInterrupted = false;
                                _reachedDestination = true;
                                _reachDestinationTime = _localTimer;
                            }
                        }
                    }
                    if (_bladesPos != ModokMobileBladesPosition.None)
                    {
                        // Each blade swings by half the amplitude on either side of its start
                        // angle over one period. With a start of -45°, an amplitude of 25° and a
                        // period of 1s, the right blade reaches -32.5° at 0.25s and -57.5° at
                        // 0.75s. The left blade mirrors it: 212.5° at 0.25s.
                        float angle = _bladeStartAngle + (_bladeAngleAmplitude / 2) * (float)Math.Sin(_localTimer * 2 * Math.PI / MobileBladesRotationPeriod);
                        float angle2 = -_bladeStartAngle + (float)Math.PI - (_bladeAngleAmplitude / 2) * (float)Math.Sin(_localTimer * 2 * Math.PI / MobileBladesRotationPeriod);
                        if (_bladeProjRight != null)
                        {
                            _bladeProjRight.Animator.Rotation = angle;
                        }
                        if (_bladeProjLeft != null)
                        {
                            _bladeProjLeft.Animator.Rotation = angle2;
                        }
                    }
                    // Between is re-pinned every frame so that no Z drift builds up while Modok
                    // moves.
                    if (_bladesPos == ModokMobileBladesPosition.Between)
                    {
                        Position = Position.WithZ(_betweenLaneHeight);
                        BodyComponent.Displacement.Acceleration = BodyComponent.Displacement.Acceleration.WithZ(0);
                        BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0);
                        BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.MaxSpeed.WithZ(0);
                    }
                    // With the default, non-enraged values and arrival at time a, the blades die
                    // at a+0.4 and the state changes to Seek at a+0.7.
                    if (_reachedDestination && (_localTimer - _reachDestinationTime) >= recoveryDuration)
                    {
                        KillBlades();
                        if (((_localTimer - _reachDestinationTime) - recoveryDuration) >= MobileBladesDisappearDuration)
                        {
                            _fsm.ChangeState((byte)EnemyState.Seek);
                        }
                    }
                    break;
                case StateStep.Exit:
                    // Modok stays airborne after the attack only if the blades ran in the Fly
                    // lane.
                    if (_bladesPos != ModokMobileBladesPosition.Fly)
                    {
                        IsFlying = false;
                    }
                    CanSwitchFlyingToTarget = true;
                    // The flying switch delay and the attack selection delay are rerolled and the
                    // grudge counters cleared, so Modok restarts its decision cycle from scratch
                    // after every blades attack.
                    _switchFlyingToTargetDelayTimer = SwitchFlyingToTargetDelayInitial.GetRandomFloat();
                    _selectNextAttackCheckTimer = AttackSelectionDelay.GetRandomFloat();
                    _grudgeHitReceivedCount = 0;
                    _grudgeRememberTimer = 0f;
                    ShouldUpdateFlyingMovement = true;
                    // The between-lane height and blades position are cleared, and the blades are
                    // killed here too in case the state is left before recovery ends.
                    _betweenLaneHeight = 0;
                    _bladesPos = ModokMobileBladesPosition.None;
                    KillBlades();
                    break;
            }
        }

        public void StateBouncingCrystals(StateStep stateStep, float deltaTime)
        {
            // The shared attack-state handling runs first. Modok faces the arena center while
            // firing, and on exit the next pick is forced to mobile blades.
            BaseStateAttack(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.Enter:
                    Face(AttackPositionCenter);
                    break;
                case StateStep.Exit:
                    _selectMobileBladesAttack = true;
                    break;
            }
        }

        /// <summary>
        /// The base ranged attack runs, facing the center. The state ends as soon as its animation
        /// finishes. On exit the next pick is forced to mobile blades, as after bouncing crystals.
        /// </summary>
        protected override void StateAttackRanged(StateStep stateStep, float deltaTime)
        {
            base.StateAttackRanged(stateStep, deltaTime);
            switch (stateStep)
            {
                case StateStep.Enter:
                    Face(AttackPositionCenter);
                    break;
                case StateStep.Update:
                    if (Animator.Finished)
                    {
                        _fsm.ChangeState((byte)EnemyState.Seek);
                    }
                    break;
                case StateStep.Exit:
                    _selectMobileBladesAttack = true;
                    break;
            }
        }

        #endregion
    }
}
