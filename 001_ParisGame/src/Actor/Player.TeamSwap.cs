/*
 * Extends the player character with binary replication of its state, sprint triggering, score and
 * continue bookkeeping, homing-attack aiming, respawn placement and the two-hero team swap and
 * assist flow. Most state changes are applied only when HasAuthority is true, and are then
 * broadcast through SendMessage or the packet manager so other machines can mirror them. A respawn
 * runs from TakeOverDeadPlayer into TeleportToClimbOutPosition, which uses the ClimbOutPosition
 * that UpdateClimbOutPosition keeps current. A team swap runs from CheckHeroSwap through
 * HeroReadyForTeamSwapOrHelp and TryConsumeEnergy into SwitchHero, which updates PlayerInfo before
 * it activates the incoming hero object.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.GameObject;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Engine.FSM;
using System;
using System.IO;
using Paris.Engine.Combat;
using Paris.Engine.Physic;
using Paris.Engine.Input;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Messaging;
using Paris.Engine.Data;
using Paris.Engine.Utilities;
using Paris.Engine.Audio;
using Paris.Game.HUD;
using Paris.Game.Camera;
using Paris.Engine.Scene;
using Paris.Engine.Stats;
using Paris.Engine.Networking;
using Paris.Engine.Helper;
using Paris.Game.Effects;
using Paris.Engine.Effects;
using Paris.Engine.Player;
using Paris.Engine.Gameplay;
using Paris.Game.Network.Packets;
using Paris.Engine.Stages;
using Paris.Engine.Save;
using Paris.Engine.Context;
using Paris.Engine.Achievements;

namespace Paris.Game.Actor
{
    public partial class Player : Character, IAnimatedGameObject, IPlayer
    {
        #region Replication

        /// <summary>
        /// The order of writes here is the wire layout, so any reader must consume the fields in
        /// exactly this order, with the optional blocks gated by the same flags. The player fields
        /// come first and the base character fields last.
        /// </summary>
        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            // The hero index is sent as a single byte, and 0 is written when there is no player
            // info. An index above 255 would be truncated.
            packetWriter.Write((byte)(_playerInfo == null ? 0 : _playerInfo.CurrentHeroIndex));

            // Controller state goes only into regular replication packets, never into full game
            // sync. The flag passed along is true when the player has no control or the HUD is
            // paused.
            if (ReplicateController && !forGameSync)
            {
                Controller.WritePacket(packetWriter, HasControl == false || (Scene != null && Scene.HUD != null && Scene.HUD.Paused == true));
            }

            // The grab-abort target is sent once per request. A bool is written first so the
            // reader knows whether a reference follows. Clearing ReplicateGrabAbortTarget after
            // writing makes later packets write false until the flag is raised again.
            bool writeGrabAbortTarget = _grabAbortTarget != null && ReplicationPlayer.ReplicateGrabAbortTarget;
            packetWriter.Write(writeGrabAbortTarget);
            if (writeGrabAbortTarget)
            {
                NetworkHelper.WriteGORef(packetWriter, _grabAbortTarget);
                ReplicationPlayer.ReplicateGrabAbortTarget = false; //ack
            }

            //Basics
            packetWriter.Write(_deathCompleted);
            packetWriter.Write(_specialIsHeld);
            packetWriter.Write(_specialWasHeld);
            packetWriter.Write(_throwWasPowerThrow);

            // The phase is narrowed to a byte, so enum values above 255 would wrap.
            packetWriter.Write((byte)CurrentAttackPhase); //AttackPhase should not be > 255

            packetWriter.Write(IsFlying);
            packetWriter.Write(Ammo);
            packetWriter.Write(Energy);

            // Room-exit progress is included only in full game sync packets, for example when a
            // peer needs the complete state.
            if (forGameSync)
            {
                packetWriter.Write(_roomExitStartTimer);
                NetworkHelper.WriteGORef(packetWriter, _currentRoomExit);
                packetWriter.Write(_roomExitStep);
                NetworkHelper.Write(packetWriter, _roomExitTarget);
            }

            base.WritePacket(packetWriter, forGameSync);
        }

        protected override void ReplicateStartGrab(Character victim)
        {
            Fail.Throw("Not implemented.");
        }

        #endregion Replication

        #region Sprint

        /// <summary>
        /// Decides whether a sprint should start, without starting it. Copies without authority
        /// always get false. During a walking room exit the sprint is forced to the right once the
        /// start timer has run out. Otherwise the result depends on a directional double tap when
        /// checkInMovement is true, or on an analog flick when it is false.
        /// </summary>
        public bool TrySprint(bool checkInMovement)
        {
            if (!HasAuthority)
            {
                return false;
            }

            // When the step list is empty the Count check short-circuits, so
            // RoomExitSteps[_roomExitStep] is read only when steps exist.
            if (IsDoingRoomExit && (_currentRoomExit.RoomExitSteps.Count == 0 || _currentRoomExit.RoomExitSteps[_roomExitStep].Action == RoomExit.ExitAction.Walk))
            {
                if (_roomExitStartTimer > 0.0f)
                {
                    return false;
                }

                // Room-exit sprints always face right: the sprite is unflipped and the direction
                // is set to +1.
                HorizontalFlipped = false;

                _sprint.Dir = 1.0f;
                return true;
            }

            if (checkInMovement)
            {
                Vector2 digitalMovement = Controller.GetDirection(Controller.MovementDigital);
                Vector2 analogMovement = Controller.GetDirection(Controller.MovementAnalog);

                // A double tap counts only inside the timer window, in the same horizontal sign as
                // the stored Dir, and with the X component dominant. For example, (1, 0.3) with
                // Dir 1 passes, while (0.4, 0.9) fails because the input is mostly vertical.
                if (_sprint.DigitalCheckDoubleTap && _sprint.DigitalDoubleTapTimer > 0.0f && Math.Sign(digitalMovement.X) == _sprint.Dir && (Math.Abs(digitalMovement.X) > Math.Abs(digitalMovement.Y)))
                {
                    return true;
                }

                if (_sprint.AnalogCheckDoubleTap && _sprint.AnalogDoubleTapTimer > 0.0f && Math.Sign(analogMovement.X) == _sprint.Dir && (Math.Abs(analogMovement.X) > Math.Abs(analogMovement.Y)))
                {
                    return true;
                }
            }
            else
            {
                // Without in-movement checking, a flick is honoured only when the saved setting
                // enables sprinting on analog flicks.
                if (SettingsSaveGame.StaticSprintOnAnalogFlick)
                {
                    if (_sprint.AnalogFlickTimer > 0.0f)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts the sprint only when TrySprint agrees and the player is on the ground. An
        /// airborne request returns false with no side effect.
        /// </summary>
        public bool DoSprintCheck(bool checkInMovement)
        {
            if (TrySprint(checkInMovement) && IsOnGround)
            {
                StartSprint();
                return true;
            }

            return false;
        }

        #endregion Sprint

        public void IncreaseArcadeContinues()
        {
            if (HasAuthority)
            {
                // Only the authority changes the shared continue count. It then broadcasts the new
                // absolute total rather than a delta.
                GameInfo.Singleton.ArcadeContinuesLeft++;

                SendMessageAll(MessageType.GameplayIncreaseArcadeContinues, new IntNetworkMessageExtraInfo(GameInfo.Singleton.ArcadeContinuesLeft));
            }
        }

        /// <summary>
        /// The authority adds to Score directly. A non-authoritative copy running on the host asks
        /// the owner to add it, passing the value and the popup flag. Any other copy leaves Score
        /// unchanged here. For local players the score update packet is sent in every case, after
        /// either branch.
        /// </summary>
        public void IncrementScore(int value, bool spawnScorePopup = false)
        {
            if (HasAuthority)
            {
                Score += value;
            }
            else if (NetworkManagerBase.Singleton.IsHost)
            {
                SendMessage(this, MessageType.GameplayAwardSideScore, new ScoreIncreaseExtraInfo(value, spawnScorePopup));
            }

            if (PlayerInfo != null && PlayerInfo.IsLocalPlayer)
            {
                NetworkManagerBase.Singleton.PacketMan.Write((byte)GamePacketType.UpdatePlayerInfo, new PacketUpdatePlayerInfo.UpdatePlayerInfo(PlayerInfo, PlayerInfoToUpdate.Score));
            }
        }

        private void SpawnScorePopup(ScorePopupType type, String text)
        {
        }

        public override void StartAttack(MeleeAttackStats attack, bool inMovement, HomingDataType dataType = HomingDataType.Normal, bool checkHoming = true, AttackPhase skipToAttackPhase = AttackPhase.Start)
        {
            // The base attack starts first, so listeners of the start-attack message see the
            // attack already under way.
            base.StartAttack(attack, inMovement, dataType, checkHoming, skipToAttackPhase);

            MessageSystem.Singleton.SendMessage(this, MessageType.GameplayStartPlayerAttack, new PlayerStartAttackMessage(attack));
        }

        /// <summary>
        /// Starts CurrentAttack and returns the direction to launch it in. Each HomingDataType has
        /// its own slot in _homingTarget and _homingTimer, indexed by the enum value. With no
        /// target the result is the facing unit X vector. With a target it is the normalized
        /// horizontal offset to that target.
        /// </summary>
        public Vector3 StartAttackAndAimAtHomingTarget(HomingDataType type, float attackImpulseSpeed, bool setVariableAttackLoopTimer = false, AttackPhase skipToAttackPhase = AttackPhase.Start)
        {
            int dataIndex = (int)type;

            // A homing target behind the player is dropped. This makes the call below ask the base
            // for homing only when no target remains.
            if (_homingTarget[dataIndex] != null && IsFacing(_homingTarget[dataIndex]) == false)
            {
                _homingTarget[dataIndex] = null;
            }

            StartAttack(CurrentAttack, false, type, _homingTarget[dataIndex] == null, skipToAttackPhase);

            Vector3 facing = HorizontalValue * Vector3.UnitX;

            if (_homingTarget[dataIndex] == null)
            {
                if (setVariableAttackLoopTimer)
                {
                    // The travel time is derived from the configured homing length. For example,
                    // HomingLength 200, scale 1.5 and speed 100 give a timer of 3.
                    AttackLoopTimer = (CurrentAttack.HomingLength * GameSettings.Singleton.FlightHomingLengthScale) / attackImpulseSpeed;
                }
            }
            else
            {
                Vector3 offsetToTarget = _homingTarget[dataIndex].Position - Position;
                // Height is ignored, so the aim and the travel time use only the X/Y offset.
                offsetToTarget.Z = 0.0f;

                //Align target on same direction as the player, because of external velocity, player often misses the target
                Rectangle vulBox = _homingTarget[dataIndex].GetVulnerabilityBox(0);

                // This measures the distance from the target's position to its vulnerability box
                // edge, taking the right edge when the player is flipped. For example, a target at
                // X 500 with a box from 480, width 40, gives -20 unflipped and +20 flipped.
                int alignOffset = HorizontalFlipped ? vulBox.X + vulBox.Width - (int)_homingTarget[dataIndex].Position.X : vulBox.X - (int)_homingTarget[dataIndex].Position.X;

                // The shift is applied only when it is smaller in magnitude than the current
                // horizontal distance. An offset X of 200 with -20 becomes 180.
                if (Math.Abs(alignOffset) < Math.Abs(offsetToTarget.X))
                {
                    offsetToTarget = offsetToTarget.WithX(offsetToTarget.X + alignOffset);
                }

                facing = (offsetToTarget.NormalizedOrZero());

                if (setVariableAttackLoopTimer)
                {
                    // With a target, the timer is the distance divided by speed. For example, 300
                    // at 150 gives 2.
                    AttackLoopTimer = offsetToTarget.Length() / attackImpulseSpeed;
                }
            }

            // When a variable timer is not requested, the fixed homing-length timer overwrites the
            // timer even when a target exists.
            if (!setVariableAttackLoopTimer)
            {
                AttackLoopTimer = (CurrentAttack.HomingLength * GameSettings.Singleton.FlightHomingLengthScale) / attackImpulseSpeed;
            }

            // The timer is stored per homing type so the matching slot can be counted down
            // separately.
            _homingTimer[dataIndex] = AttackLoopTimer;

            return facing;
        }

        /// <summary>
        /// Samples the floor at most every 0.1 seconds of accumulated deltaTime, and stores the
        /// position as the respawn point only while standing over tiles flagged Obstacle.
        /// </summary>
        public void UpdateClimbOutPosition(float deltaTime)
        {
            _climbOutRepositionDelay -= deltaTime;
            if (_climbOutRepositionDelay <= 0.0f)
            {
                //Keep ClimbOutPosition updated to latest pos if not dead
                var tileInfo = Scene.Playfield.GetHeightAtPos(Position2D);
                if (tileInfo != null && tileInfo.Flag == PlayfieldFlag.Obstacle)
                {
                    // Height is clamped at 0, so respawn points never lie below ground level.
                    ClimbOutPosition = Position.WithZ(Math.Max(tileInfo.Height, 0)); //< 1 is ground
                    if (SecondaryPlayer != null)
                    {
                        // The secondary player mirrors the point, so both heroes respawn at the
                        // same place.
                        SecondaryPlayer.ClimbOutPosition = ClimbOutPosition;
                    }
                }

                _climbOutRepositionDelay = 0.1f;
            }
        }

        /// <summary>
        /// Only the authority reacts, and never during a room exit. Falling to Z -768 or lower
        /// enters the fall-in-hole state once, without re-entering it if already there.
        /// </summary>
        public override void OnMovedOutsideScene()
        {
            if (HasAuthority == false)
            {
                return;
            }

            if (IsDoingRoomExit)
            {
                return;
            }

            if (Position.Z <= -768.0f)
            {
                if (_fsm.IsInState(PlayerState.PlayerStateFallInHole) == false)
                {
                    // Fall damage is set only for a player who is not KO. A KO'd player enters the
                    // state with whatever value _fallInHoleDamage already held.
                    if (IsKO == false)
                    {
                        _fallInHoleDamage = GameSettings.Singleton.FallInHoleDamage;
                    }

                    _fsm.ChangeState(PlayerState.PlayerStateFallInHole);
                }
            }
        }

        public void ReplicatePlayerAuthoritativeProjectileSpawned(Projectile projectile, ProjectileAttackStats attack, Vector3 pos, Vector3 dir)
        {
            // Tells other machines about a projectile this player spawned, identified by its Id
            // and carrying its ignore list and userdata so the copies match.
            SendMessage(this, MessageType.GameplaySpawnPlayerProjectile, new ProjectileSpawnedExtraInfo(projectile.Id, attack, pos, dir, projectile.ObjectsToIgnore, projectile.Userdata));
        }

#region ProjectileEx Related

        public void ReplicatePlayerAuthoritativeProjectileSpawnedEx(Projectile projectile, ProjectileAttackStats attack, Vector3 pos, Vector3 dir, Vector3 accel, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore)
        {
            // The extended form also carries acceleration, speed and max speed, and sends the
            // given ignore list instead of the projectile's own.
            SendMessage(this, MessageType.GameplaySpawnPlayerProjectileEx, new ProjectileSpawnedExExtraInfo(projectile.Id, attack, pos, dir, accel, speed, maxSpeed, objectsToIgnore, projectile.Userdata));
        }

#endregion ProjectileEx Related

        /// <summary>
        /// Respawns this player at pos. It drops in from GameResolution.Y above ground level, is
        /// kept inside the camera bottom and outside walls, falls under gravity only, and gets
        /// temporary invulnerability.
        /// </summary>
        public void TakeOverDeadPlayer(Vector3 pos)
        {
            ClimbOutPosition = pos;

            TeleportToClimbOutPosition(true, EngineSettings.Singleton.GameResolution.Y);

            // If the bottom of the collision rect would sit below the camera's lower edge,
            // Position.Y is pulled up to that edge.
            if ((Position.Y + BodyComponent.CollisionRect.Y + BodyComponent.CollisionRect.Height) > (Scene.CurrentCamera.Position.Y + Scene.CurrentCamera.Size.Y))
            {
                Position = Position.WithY(Scene.CurrentCamera.Position.Y + Scene.CurrentCamera.Size.Y);
            }

            RepositionOutsideWalls();

            // Speed is cleared and only Z acceleration and max speed are set, so the player falls
            // straight down with no leftover horizontal motion.
            BodyComponent.Displacement.Speed = Vector3.Zero;

            BodyComponent.Displacement.Acceleration = GravityAcceleration * Vector3.UnitZ;
            BodyComponent.Displacement.MaxSpeed = GravityMaxSpeed * Vector3.UnitZ;

            AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.SpawnSound);

            Controller?.SetRumble(RumbleLevel.Medium, 0.2f);

            DamageTaker.StartInvulnerability(GameSettings.Singleton.PlayerRespawnInvulnerabilityDuration);
        }

        /// <summary>
        /// Places the player at ClimbOutPosition, optionally snapped to the floor height clamped at
        /// 0 and raised by additionalOffsetZ. If that spot lies at or beyond the camera's left or
        /// right edge, it falls back to another player's point and then to a scan around the screen
        /// centre.
        /// </summary>
        public void TeleportToClimbOutPosition(bool forceGroundLevel = false, float additionalOffsetZ = 0.0f)
        {
            float pointZ = ClimbOutPosition.Z;

            if(forceGroundLevel)
            {
                pointZ = Math.Max(Scene2d.Active.Playfield.GetHeightAtPos(ClimbOutPosition.ToVector2()).Height, 0.0f);
            }

            Position = ClimbOutPosition.WithZ(pointZ + additionalOffsetZ);

            // The drop-in flag is set on every path, including the fallbacks below, because it is
            // set before them.
            _spawnDroppingIn = true;

            if (Scene != null)
            {
                // Only the horizontal extent of the collision rect is tested. A rect touching
                // either camera edge already counts as off-screen.
                if ((ClimbOutPosition.X + BodyComponent.CollisionRect.X) <= Scene.CurrentCamera.Position.X || (ClimbOutPosition.X + BodyComponent.CollisionRect.X + BodyComponent.CollisionRect.Width) >= (Scene.CurrentCamera.Position.X + Scene.CurrentCamera.Size.X))
                {
                    //Try to find better spawn point, at a player that's on our screen
                    foreach (var pi in PlayerManager.Singleton.Players)
                    {
                        Player player = (Player)Scene2d.Active.GetPlayer(pi);
                        if (player != null && player != this)
                        {
                            if (player.HasControl)
                            {
                                // The first other player with control whose respawn rect lies
                                // strictly inside the camera width is used. The same ground
                                // snapping and offset rules apply to that point.
                                if ((player.ClimbOutPosition.X + player.BodyComponent.CollisionRect.X) > Scene.CurrentCamera.Position.X && (player.ClimbOutPosition.X + player.BodyComponent.CollisionRect.X + player.BodyComponent.CollisionRect.Width) < (Scene.CurrentCamera.Position.X + Scene.CurrentCamera.Size.X))
                                {
                                    pointZ = player.ClimbOutPosition.Z;

                                    if (forceGroundLevel)
                                    {
                                        pointZ = Math.Max(Scene2d.Active.Playfield.GetHeightAtPos(player.ClimbOutPosition.ToVector2()).Height, 0.0f);
                                    }

                                    Position = player.ClimbOutPosition.WithZ(pointZ + additionalOffsetZ);
                                    return;
                                }
                            }
                        }
                    }

                    //Still no success, brute force the spawn in the middle of the screen, at any pit or obstacle
                    BeatEmUpCamera camera = Scene.CurrentCamera as BeatEmUpCamera;
                    // The scan runs only when the camera is a BeatEmUpCamera. It starts half the
                    // collision width from the centre and moves outward by the collision tile
                    // scale until half the screen width, testing left (m = -1) before right at
                    // each distance.
                    if(camera != null)
                    {
                        float offset = (EngineSettings.Singleton.GameResolution.X / 2.0f);
                        int scanStep = Scene2d.Active.Playfield.CollisionLayer.TileScale;
                        float scanX = CollisionBox.Width / 2;
                        while (scanX < offset)
                        {
                            for (float m = -1.0f; m <= 1.0f; m += 2.0f)
                            {
                                Vector2 newPos = camera.GetClosestPos(camera.CenterPos + Vector2.UnitX * (scanX * m), camera.CameraProjectionMode, out float diff);
                                // Candidates for which GetClosestPos reports diff as
                                // float.MinValue are skipped.
                                if (diff != float.MinValue)
                                {
                                    float scanY = CollisionBox.Height / 2;
                                    // For each valid X the scan steps vertically up to a quarter
                                    // of the screen height, testing up (d = -1) before down.
                                    while (scanY < (EngineSettings.Singleton.GameResolution.Y / 4.0f))
                                    {
                                        for (float d = -1.0f; d <= 1.0f; d += 2.0f)
                                        {
                                            Vector2 posToTest = (newPos + Vector2.UnitY * scanY * d);

                                            HeightmapInfo heightHit = RigidBody.FindFloorHeight3D(CollisionBox, posToTest);

                                            // When the scene allows spawning over pits, a PitSafe
                                            // floor is accepted. Otherwise an Obstacle floor is
                                            // required. A height of short.MaxValue or more is
                                            // rejected.
                                            PlayfieldFlag flagCheck = Scene.AllowSpawningOverPits ? PlayfieldFlag.PitSafe : PlayfieldFlag.Obstacle;
                                            if ((heightHit.Flag & flagCheck) != 0 && heightHit.Height < short.MaxValue)
                                            {
                                                Position = new Vector3(posToTest, heightHit.Height + additionalOffsetZ);
                                                return;
                                            }
                                        }

                                        scanY += scanStep;
                                    }
                                }
                            }

                            scanX += scanStep;
                        }

                    }

                    // Reached only when every fallback failed, so an invalid respawn never passes
                    // silently.
                    Fail.Throw("ClimbOutPosition is not valid but could not position player at another player's ClimbOutPosition.");
                }
            }
        }

        #region Team Swap / Help
        /// <summary>
        /// True only when there is no cutscene, no swap this turn, and the hero slot is enabled,
        /// used and above 0 HP, and its object exists but is not active. Any other case returns
        /// false.
        /// </summary>
        public bool HeroReadyForTeamSwapOrHelp(int index)
        {
            if (_currentCutscene != null)
            {
                return false;
            }

            if (PlayerInfo.JustSwapped)
            {
                return false;
            }

            if (PlayerInfo.Heroes[index].Disabled)
            {
                return false;
            }

            if (index >= 0 && index < PlayerInfo.Heroes.Count)
            {
                GamePlayerHeroInfo heroInfo = PlayerInfo.Heroes[index];
                if (heroInfo.SlotUsed && heroInfo.HP > 0)
                {
                    Player player = (Player)Scene2d.Active.Players[PlayerInfo][index];

                    if (player == null)
                    {
                        return false;
                    }

                    if (!player.Active)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void DoTeamHelp(TeamHelp teamHelp)
        {
            // Unlike SwitchHero, the target is passed on here without ValidateTeamSwapTarget.
            Enemy targetedEnemy = TeamSwapTarget;
            // Takes the next hero in rotation. For example, index 1 with HeroLimit 2 gives (1 + 1)
            // % 2 = 0.
            Player currentPlayer = (Player)Scene2d.Active.Players[PlayerInfo][(PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit];

            _tintedFlashFX.Start(TintedFlashMode.Lighten, Color.White.WithAlpha(0.1f), 2.0f, 1.0f / 30.0f);
            _spawnIDShowTimer = 0.0f;

            CheckMutantUnitedAchievement(this, currentPlayer, targetedEnemy);

            StatsManagerBase.Singleton.IncrementStatForSave(CurrentSave, StatsAchievementsSave.MetricType.ComboAttackCounter);

            // Activation comes last, with this player as initiator, after the effect, the
            // achievement check and the combo stat.
            currentPlayer.Activate(this, targetedEnemy, teamHelp);
        }

        /// <summary>
        /// Rejects targets that are null, below Z -10 or not visible on screen, so a swap never
        /// homes onto a fallen or off-screen enemy.
        /// </summary>
        private Enemy ValidateTeamSwapTarget(Enemy target)
        {
            if (target == null)
            {
                return null;
            }

            if (target.Position.Z < -10.0f)
            {
                return null;
            }

            if (!target.IsVisibleOnScreen)
            {
                return null;
            }

            return target;
        }

        public void SwitchHero(int index, bool spawnFX = true, TeamHelp teamHelp = TeamHelp.TeamSwap)
        {
            // The target is validated before the index changes.
            Enemy targetedEnemy = ValidateTeamSwapTarget(TeamSwapTarget);

            // PlayerInfo is updated before activation and the HUD call, so both already see the
            // new current hero. JustSwapped makes HeroReadyForTeamSwapOrHelp refuse another swap
            // while it stays set.
            PlayerInfo.CurrentHeroIndex = index;
            PlayerInfo.JustSwapped = true;

            Player heroPlayer = (Player)Scene2d.Active.Players[PlayerInfo][index];
            if (heroPlayer != null)
            {
                if (spawnFX)
                {
                    AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.HeroSwapExitSound);
                    AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.PlayerHeroSwapSound);
                }

                heroPlayer.Activate(this, targetedEnemy, teamHelp);
            }

            var hud = Scene?.HUD as MainHUD;
            hud?.OnPlayerSwitchHero(PlayerInfo);

            // Only the authoritative copy broadcasts the swap, sending the new index.
            if (RemoteRole == NetworkRole.Authority)
            {
                SendMessage(this, MessageType.GameplaySwapedHero, new IntNetworkMessageExtraInfo(index));
            }
        }

        public bool CheckHeroSwap()
        {
            if (PlayerInfo.HeroLimit > 1)
            {
                // A swap needs a buffered swap press plus the release of the swap button. The
                // buffer is cleared whether or not the swap goes ahead, so a refused attempt does
                // not repeat.
                if (IsBackBufferActive(ActionBackBuffers.TeamSwap, false) && IsReleased(Controller.TeamSwapAction))
                {
                    ClearBackBuffer(ActionBackBuffers.TeamSwap);

                    if (HeroReadyForTeamSwapOrHelp((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit))
                    {
                        // Energy is spent only when the partner is ready. If the energy payment
                        // fails, nothing changes.
                        if (TryConsumeEnergy(GameSettings.Singleton.HeroSwapEnergyCost))
                        {
                            SwitchHero((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit);
                            return true;
                        }
                    }
                    else
                    {
                        var heroInfo = PlayerInfo.Heroes[(PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit];
                        // A used slot with HP at or below 0 plays the partner-KO cue instead.
                        if (heroInfo.SlotUsed && heroInfo.HP <= 0)
                        {
                            AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.HeroSwapPartnerKOSound);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unlocks the achievement when the target is a DarkPhoenix and the swap is between
        /// Wolverine and Storm, in either order.
        /// </summary>
        private void CheckMutantUnitedAchievement(Player oldPlayer, Player newPlayer, Enemy target)
        {
            if (target is DarkPhoenix)
            {
                if ((oldPlayer is Wolverine && newPlayer is Storm) || (oldPlayer is Storm && newPlayer is Wolverine))
                {
                    AchievementManagerBase.Singleton.UnlockAchievement((int)AchievementID.MutantUnited, CurrentSave);
                }
            }
        }

        /// <summary>
        /// Requires exactly four players. Any player without an object, or not in the special
        /// state, aborts the check. Otherwise the achievement is unlocked for all players.
        /// </summary>
        private void CheckFullTeamSpecialAchievement()
        {
            if (PlayerManager.Singleton.Players.Count == 4)
            {
                foreach (var pi in PlayerManager.Singleton.Players)
                {
                    Player player = (Player)Scene2d.Active.GetPlayer(pi);
                    if (player == null || !player._fsm.IsInState(PlayerState.PlayerStateSpecial))
                    {
                        return;
                    }
                }

                AchievementManagerBase.Singleton.UnlockAchievementAll((int)AchievementID.SpecialAttackAssemble);
            }
        }

        #endregion

        public override void ValidateSetup(ContextValidator validator)
        {
            base.ValidateSetup(validator);
        }



        /// <summary>
        /// Adds player-specific state to the base dump. The null-conditional calls skip parts that
        /// are absent.
        /// </summary>
        public override void LogDump()
        {
            base.LogDump();

            _log.Info(string.Format("IsActivePlayerObject={0} HasControl={1} ClimbOutPosition={2}", IsActivePlayerObject, HasControl, ClimbOutPosition));
            Controller?.LogDump();
            CurrentSave?.LogDump();
            PlayerInfo?.LogDump();
            CombatRing?.LogDump();
        }

        private void StartPassiveAbilityEffect()
        {
            AudioManagerBase.Singleton.PlaySound(PassiveAbilityStartSound);
        }

        /// <summary>
        /// Stops the flash only when the running flash is the passive-ability animation, so other
        /// flashes are left alone. The sound chosen reflects expiry versus use.
        /// </summary>
        private void StopPassiveAbilityEffect(bool timedOut)
        {
            if (TintedFlashEffect.Active && TintedFlashEffect.Animation == _passiveAbilityFlashingAnimation)
            {
                TintedFlashEffect.Stop();

                AudioManagerBase.Singleton.PlaySound(timedOut ? PassiveAbilityExpiredSound : PassiveAbilityAttackSound);
            }
        }

        /// <summary>
        /// Subclasses call this only once the passive is unlocked, which the assert enforces.
        /// Authority broadcasts the same resume message as ResumePassiveAbilityEffect.
        /// </summary>
        protected virtual void ReadyPassiveAbility()
        {
            Assert.Throw(IsPassiveUnlocked, "Passive Ability must be unlocked for this method to be called.");

            StartPassiveAbilityEffect();

            if (HasAuthority)
            {
                SendMessage(this, MessageType.GameplayResumePassiveAbility);
            }
        }

        protected virtual void ConsumePassiveAbility(bool timedOut)
        {
            StopPassiveAbilityEffect(timedOut);

            if (HasAuthority)
            {
                // timedOut is encoded as 1 or 0 in the message.
                SendMessage(this, MessageType.GameplayConsumePassiveAbility, new IntNetworkMessageExtraInfo(timedOut ? 1 : 0));
            }
        }

        protected void ResumePassiveAbilityEffect()
        {
            StartPassiveAbilityEffect();

            if (HasAuthority)
            {
                SendMessage(this, MessageType.GameplayResumePassiveAbility);
            }
        }

        protected virtual void OnPassiveAbilityInstantlyUsed()
        {
            PlayInstantPassiveAbilityEffect();

            if (HasAuthority)
            {
                SendMessage(this, MessageType.GameplayInstantlyUsePassiveAbility);
            }
        }

        private void PlayInstantPassiveAbilityEffect()
        {
            AudioManagerBase.Singleton.PlaySound(PassiveAbilityAttackSound);
        }

        protected virtual AttackID GetThrowAttack()
        {
            // Uses the power-throw attack only when the last throw was flagged as a power throw.
            return !_throwWasPowerThrow ? CurrentCharacterInfo.ThrowAttack : CurrentCharacterInfo.PowerThrowAttack;
        }

        /// <summary>
        /// Returns the extra damage granted by the team-assist initiator. An inactive hero object
        /// reads it from the current active hero of the same player. The active object reads it
        /// from SecondaryPlayer only while team swap settings are set. Every other case, including
        /// a missing scene or player info, yields 0.
        /// </summary>
        public float GetTeamAssistBonusDamage()
        {
            if (Scene2d.Active != null)
            {
                if (_playerInfo != null)
                {
                    if (Scene2d.Active.Players.ContainsKey(_playerInfo))
                    {
                        if (IsActivePlayerObject == false)
                        {
                            return ((Player)Scene2d.Active.Players[_playerInfo][PlayerInfo.CurrentHeroIndex]).TeamAssistInitiatorAdditionalDamage;
                        }
                        else
                        {
                            if (_currentTeamSwapSettings != null)
                            {
                                return SecondaryPlayer.TeamAssistInitiatorAdditionalDamage;
                            }
                        }
                    }
                }
            }

            return 0.0f;
        }

        public void StateWaitForGameToLoad(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                // Physics is disabled while waiting, so the player neither falls nor collides
                // before the level is ready.
                case StateStep.Init:
                    BodyComponent.Enabled = false;
                    break;
                case StateStep.ProcessInput:
                    // Only the authority with player info chooses the start state. Other copies
                    // wait for replication.
                    if (_playerInfo != null && HasAuthority)
                    {
                        SelectStartState(false);
                    }
                    break;
                case StateStep.End:
                    // The body is re-enabled and the collision caches are invalidated only when
                    // moving to a different state, so the player is re-registered at its current
                    // position.
                    if (_fsm.NextState != (byte)PlayerState.PlayerStateWaitForGameToLoad)
                    {
                        BodyComponent.Enabled = true;
                        Scene2d.Active.CollisionManager.InvalidateGameObject(this);
                        Scene2d.Active.CollisionManager.InvalidateRigidBody(BodyComponent);
                    }
                    break;
            }
        }
    }
}
