/*
 * Moves a character through a web swing or a swinging kick as a pendulum hung from an anchor
 * point, using tuning values, state ids and the state machine supplied by an IWebSwingOwner. The
 * request methods enter the swing or kick state directly, or go through a pre-swing state that
 * first eases the character to the start height. The owner's state machine calls each state's
 * start, update and end methods. Update turns the computed pendulum point into a one-frame body
 * speed, and ending restores gravity and sets cooldowns. The fields carry anchor, radius and angle
 * between those calls, and Setup must run first.
 */
namespace Paris.Game.Actor
{
	using Combat;
	using Engine;
	using Engine.Audio;
	using Engine.Combat;
	using Engine.Graphics;
	using Engine.Helper;
	using Engine.Types;
	using Microsoft.Xna.Framework;
	using global::System;
	using global::System.Collections.Generic;

	public class WebSwing
	{
		protected Player _player;
		protected Character _character;
		protected IWebSwingOwner _owner;
		/// <summary>
		/// In pre-swing this counts up from 0 toward WebSwingPreSwingAdjustTime. During a swing it
		/// counts down from 3 (or from 0 when off screen), and the swing ends once it is negative.
		/// </summary>
		protected float _localTimer;
		protected Vector3 _startPosition;
		/// <summary>
		/// The anchor the rope hangs from: the start position plus WebSwingAnchorOffset flipped for
		/// facing.
		/// </summary>
		protected Vector3 _attachedPosition;
		protected Vector3 _previousSpeed;
		/// <summary>
		/// Current rope length. Each update moves it toward _targetDistanceFromAnchor at
		/// _distanceSpeed per second without overshooting.
		/// </summary>
		protected float _distanceFromAnchor;
		protected float _targetDistanceFromAnchor;
		protected float _distanceSpeed;
		/// <summary>
		/// Tilt in radians of the vector from the character to the anchor. It is wrapped into [-π,
		/// π] after each update.
		/// </summary>
		protected float _angle;
		protected float _angleSpeed;
		/// <summary>
		/// Either +1 or -1: the sign in which angular speed is accelerated. Each turnaround flips
		/// it.
		/// </summary>
		protected float _angleDirection;
		/// <summary>
		/// Any value above zero makes the next authoritative update end the swing.
		/// </summary>
		protected int _reversalCount;
		/// <summary>
		/// Set only when the swing ends on a horizontal camera or playfield collision against the
		/// facing direction. EndBaseStateWebSwing then applies the wall push-back speed.
		/// </summary>
		protected bool _hitWall;
		/// <summary>
		/// True while lean input is held. It multiplies angular acceleration and max speed by
		/// WebSwingLeanSpeedMultiplier.
		/// </summary>
		protected bool _holding;

		/// <summary>
		/// Set to WebSwingHitWallAutoInputCoooldown after a wall hit. This class never counts it
		/// down; only Reset and each swing start clear it.
		/// </summary>
		public float AutoInputCooldown
		{
			get;
			set;
		}

		/// <summary>
		/// Set by every swing or kick start and cleared only by Reset.
		/// </summary>
		public bool AlreadyActivated
		{
			get;
			set;
		}

		public bool PreventActivate
		{
			get;
			set;
		}

		/// <summary>
		/// Lowered both by Tick and by the swing update. Switching between swing and kick mid-swing
		/// is only allowed once it is below zero.
		/// </summary>
		public float Cooldown
		{
			get;
			set;
		}

		public float TimeSinceLastSwing
		{
			get;
			set;
		}

		/// <summary>
		/// The state that pre-swing enters once the start height is reached. EndStatePreSwing
		/// clears it.
		/// </summary>
		public byte? PreSwingNextState
		{
			get;
			set;
		}

		/// <summary>
		/// Counts kicks started since the character last stood on the ground. Tick clears it on
		/// landing.
		/// </summary>
		public int KickCount
		{
			get;
			set;
		}

		/// <summary>
		/// Caches the owner's player and character. Every other method dereferences _owner and
		/// _character, so this must be called before them.
		/// </summary>
		public void Setup(IWebSwingOwner owner)
		{
			this._owner = owner;
			this._player = owner.WebSwingPlayer;
			this._character = owner.WebSwingCharacter;
		}

		/// <summary>
		/// Zeroes all swing bookkeeping. It does not touch animation or body physics.
		/// </summary>
		public void Reset()
		{
			this._startPosition = Vector3.Zero;
			this._attachedPosition = Vector3.Zero;
			this._distanceFromAnchor = 0f;
			this._targetDistanceFromAnchor = 0f;
			this._distanceSpeed = 0f;
			this._angle = 0f;
			this._angleSpeed = 0f;
			this._angleDirection = 0f;
			this._reversalCount = 0;
			this.Cooldown = 0f;
			this.AutoInputCooldown = 0f;
			this._hitWall = false;
			this._holding = false;
			this.AlreadyActivated = false;
			this.PreventActivate = false;
			this.TimeSinceLastSwing = 0f;
			this.PreSwingNextState = null;
			this.KickCount = 0;
		}

		/// <summary>
		/// Cooldown keeps falling below zero here; no clamp is applied.
		/// </summary>
		public void Tick(float deltaTime)
		{
			this.Cooldown -= deltaTime;
			if (this.KickCount != 0 && this._character != null && this._character.IsOnGround)
			{
				this.KickCount = 0;
			}
		}

		protected void ClearCooldown()
		{
			this.Cooldown = 0f;
		}

		/// <summary>
		/// Compares Position.Z directly with WebSwingStartHeightFromGround. For example, with Z 10
		/// and a start height of 20 the gap is 10, which exceeds 2, so pre-swing runs first and
		/// remembers the web swing as its target. Within 2 units the swing starts at once.
		/// </summary>
		public void RequestWebSwing()
		{
			if (Math.Abs(this._character.Position.Z - this._owner.WebSwingStartHeightFromGround) > 2f)
			{
				this.PreSwingNextState = new byte?(this._owner.WebSwingState);
				this._owner.WebSwingFSM.ChangeState(this._owner.PreWebSwingState);
			}
			else
			{
				this._owner.WebSwingFSM.ChangeState(this._owner.WebSwingState);
			}
		}

		/// <summary>
		/// Same choice as RequestWebSwing, but measured against the kick start height and ending in
		/// the kick state.
		/// </summary>
		public void RequestSwingingKick()
		{
			if (Math.Abs(this._character.Position.Z - this._owner.SwingingKickStartHeightFromGround) > 2f)
			{
				this.PreSwingNextState = new byte?(this._owner.SwingingKickState);
				this._owner.WebSwingFSM.ChangeState(this._owner.PreWebSwingState);
			}
			else
			{
				this._owner.WebSwingFSM.ChangeState(this._owner.SwingingKickState);
			}
		}

		/// <summary>
		/// Keeps a target already stored by a request. If pre-swing is entered without one, it
		/// falls back to the web swing state. Turning off the top camera boundary lets the rise
		/// pass the view's top edge.
		/// </summary>
		public void StartStatePreSwing()
		{
			byte? restorePreSwingNextState = this.PreSwingNextState;
			this.PreSwingNextState = new byte?(restorePreSwingNextState.HasValue ? restorePreSwingNextState.GetValueOrDefault() : this._owner.WebSwingState);
			this._character.PlayAnimation(this._character.JumpUpAnim.ID, false, 1f);
			this._character.BodyComponent.CollideWithCameraBoundaryTop = false;
			this._startPosition = this._character.Position;
			this._localTimer = 0f;
		}

		public void UpdateStatePreSwing(float deltaTime)
		{
			if (this._character.IsFrozen)
			{
				return;
			}
			int? restorePreSwingNextState = this.PreSwingNextState;
			int swingingKickState = this._owner.SwingingKickState;
			// The target keeps the start X/Y, with Z set to the floor height (ignoring pits, never
			// below 0) plus the start height of whichever move follows.
			Vector3 vector = ((restorePreSwingNextState.GetValueOrDefault() == swingingKickState) & (restorePreSwingNextState != null) ? this._startPosition.WithZ(Math.Max(this._character.BodyComponent.FloorHeightIgnoringPits, 0f) + this._owner.SwingingKickStartHeightFromGround) : this._startPosition.WithZ(Math.Max(this._character.BodyComponent.FloorHeightIgnoringPits, 0f) + this._owner.WebSwingStartHeightFromGround));
			this._localTimer += deltaTime;
			float adjustTime = ParisMath.Clamp(this._localTimer / this._owner.WebSwingPreSwingAdjustTime, 0f, 1f);
			// Cubic ease-in. Halfway through the adjust time, 0.5 becomes 0.125, so most of the
			// rise happens near the end.
			adjustTime = adjustTime * adjustTime * adjustTime;
			Vector3 destination = ParisMath.Lerp(this._startPosition, vector, adjustTime);
			// The destination never goes lower than the start Z, so a character already above the
			// target height does not descend here.
			destination.Z = Math.Max(this._startPosition.Z, destination.Z);
			Vector3 delta = destination - this._character.Position;
			this._character.BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
			// Speed equals delta/deltaTime, so one frame of movement lands exactly on the
			// destination. A zero deltaTime gives zero instead of an infinite speed.
			this._character.BodyComponent.Displacement.Speed = ((deltaTime > 0f) ? (delta / deltaTime) : Vector3.Zero);
			this._character.BodyComponent.Displacement.Acceleration = ((deltaTime > 0f) ? (ParisMath.Abs(delta) / deltaTime) : Vector3.Zero);
			this._character.BodyComponent.FallThru = true;
			if (adjustTime >= 1f)
			{
				// Value is non-null here because StartStatePreSwing always stores a state.
				this._owner.WebSwingFSM.ChangeState(this.PreSwingNextState.Value);
			}
		}

		/// <summary>
		/// Restores the gravity speed cap, top boundary collision, release Z speed and horizontal
		/// deceleration. The start of the following swing or kick then zeroes acceleration and max
		/// speed again.
		/// </summary>
		public void EndStatePreSwing()
		{
			this.PreSwingNextState = null;
			this._character.BodyComponent.CollideWithCameraBoundaryTop = true;
			this._character.BodyComponent.Displacement.MaxSpeed = Vector3.Zero.WithZ(this._character.GravityMaxSpeed);
			this._character.BodyComponent.Displacement.Speed = this._character.BodyComponent.Displacement.Speed.WithZ(this._owner.WebSwingReleaseSpeedZ);
			this._character.BodyComponent.Displacement.Acceleration = new Vector3(this._owner.WebSwingDeceleration, this._owner.WebSwingDeceleration, this._character.GravityAcceleration);
		}

		public void StartStateWebSwing()
		{
			if (this._player != null)
			{
				this._player.ClearBackBuffer(Player.ActionBackBuffers.DodgeBlockParry);
			}
			this.AlreadyActivated = true;
			this.TimeSinceLastSwing = 0f;
			Vector2 direction = (this._player != null) ? this._player.Controller.GetDirection(false) : Vector2.Zero;
			if (this._owner.WebSwingRenderDebug)
			{
				this._tempBuffer.Clear();
				this._tempBuffer.Add(this._character.Position);
			}
			this._character.PlayAnimation(this._owner.WebSwingAnim.ID, false, 1f);
			this._character.BodyComponent.CollideWithCameraBoundaryTop = false;
			this._previousSpeed = this._character.BodyComponent.Displacement.Speed;
			// Maps the incoming speed into [WebSwingSpeedRatioMin, WebSwingSpeedRatioMax]. For
			// example, speed 50, factor 100, min 0.2 and max 1 give 0.5*0.8+0.2 = 0.6. The ratio
			// scales both the rope speed and the starting angular speed.
			float ratio = ParisMath.Clamp(this._previousSpeed.Length() / this._owner.WebSwingSpeedFactor, 0f, 1f) * (this._owner.WebSwingSpeedRatioMax - this._owner.WebSwingSpeedRatioMin) + this._owner.WebSwingSpeedRatioMin;
			Vector3 previousPosition = this._character.Position;
			// Only Z is lifted to the start height above the floor. X and Y stay where the
			// character is.
			this._startPosition = this._character.Position.WithZ(Math.Max(this._character.BodyComponent.FloorHeightIgnoringPits, 0f) + this._owner.WebSwingStartHeightFromGround);
			this._attachedPosition = this._startPosition + this._owner.WebSwingAnchorOffset.InvertFacing(this._character.IsFacingRight);
			if (this._attachedPosition.Y > previousPosition.Y)
			{
				// When the anchor's Y is above the character's previous Y, the swing starts at
				// full ratio whatever the incoming speed.
				ratio = 1f;
			}
			// The radius is measured from the actual position rather than _startPosition, so the
			// first frame begins where the character is.
			this._distanceFromAnchor = (this._attachedPosition - this._character.Position).Length();
			this._targetDistanceFromAnchor = this._owner.WebSwingEndDistanceFromAnchor;
			this._distanceSpeed = ParisMath.Lerp(this._owner.WebSwingDistanceStartSpeed, this._owner.WebSwingDistanceMaxSpeed, ratio);
			this._angle = ParisMath.GetAnglePair(this._attachedPosition - this._character.Position).Tilt;
			this._angleDirection = (float)Math.Sign(this._angle);
			// A level rope gives sign 0, so the facing direction picks the swing direction
			// instead.
			if (this._angleDirection == 0f)
			{
				this._angleDirection = (float)(this._character.IsFacingRight ? 1 : -1);
			}
			this._angleSpeed = this._angleDirection * ratio * ParisMath.DegreeToRadian(this._owner.WebSwingAngleStartSpeedDegrees);
			this._reversalCount = 0;
			this._holding = false;
			if (this._owner.WebSwingCanLeanWithController)
			{
				this._holding = (direction.X != 0f);
			}
			this.Cooldown = this._owner.WebSwingInterruptStateCooldown;
			this.AutoInputCooldown = 0f;
			this._hitWall = false;
			this._character.BodyComponent.Displacement.Acceleration = Vector3.Zero;
			this._character.BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
			// Caps the swing at 3 seconds. An off-screen character starts at 0, so its first
			// update drives the timer negative and ends the swing.
			this._localTimer = 3f;
			if (!this._character.IsVisibleOnScreen)
			{
				this._localTimer = 0f;
			}
			AudioManagerBase.Singleton.PlaySound(this._owner.WebSwingStartSound, -1);
		}

		/// <summary>
		/// Mirrors StartStateWebSwing, with these differences: it clears the jump back-buffer and
		/// counts the kick, uses the kick start height, end distance and angular start speed, and
		/// starts the kick attack.
		/// </summary>
		public void StartStateSwingingKick()
		{
			if (this._player != null)
			{
				this._player.ClearBackBuffer(Player.ActionBackBuffers.Jump);
			}
			this.AlreadyActivated = true;
			this.KickCount++;
			this.TimeSinceLastSwing = 0f;
			Vector2 direction = (this._player != null) ? this._player.Controller.GetDirection(false) : Vector2.Zero;
			if (this._owner.WebSwingRenderDebug)
			{
				this._tempBuffer.Clear();
				this._tempBuffer.Add(this._character.Position);
			}
			this._character.PlayAnimation(this._owner.WebSwingAnim.ID, false, 1f);
			this._character.BodyComponent.CollideWithCameraBoundaryTop = false;
			this._previousSpeed = this._character.BodyComponent.Displacement.Speed;
			float ratio = ParisMath.Clamp(this._previousSpeed.Length() / this._owner.WebSwingSpeedFactor, 0f, 1f) * (this._owner.WebSwingSpeedRatioMax - this._owner.WebSwingSpeedRatioMin) + this._owner.WebSwingSpeedRatioMin;
			Vector3 previousPosition = this._character.Position;
			this._startPosition = this._character.Position.WithZ(Math.Max(this._character.BodyComponent.FloorHeightIgnoringPits, 0f) + this._owner.SwingingKickStartHeightFromGround);
			this._attachedPosition = this._startPosition + this._owner.WebSwingAnchorOffset.InvertFacing(this._character.IsFacingRight);
			if (this._attachedPosition.Y > previousPosition.Y)
			{
				ratio = 1f;
			}
			this._distanceFromAnchor = (this._attachedPosition - this._character.Position).Length();
			this._targetDistanceFromAnchor = this._owner.WebSwingKickEndDistanceFromAnchor;
			this._distanceSpeed = ParisMath.Lerp(this._owner.WebSwingDistanceStartSpeed, this._owner.WebSwingDistanceMaxSpeed, ratio);
			this._angle = ParisMath.GetAnglePair(this._attachedPosition - this._character.Position).Tilt;
			this._angleDirection = (float)Math.Sign(this._angle);
			if (this._angleDirection == 0f)
			{
				this._angleDirection = (float)(this._character.IsFacingRight ? 1 : -1);
			}
			this._angleSpeed = this._angleDirection * ratio * ParisMath.DegreeToRadian(this._owner.WebSwingKickAngleStartSpeedDegrees);
			this._reversalCount = 0;
			this._holding = false;
			if (this._owner.WebSwingCanLeanWithController)
			{
				this._holding = (direction.X != 0f);
			}
			this.Cooldown = this._owner.WebSwingInterruptStateCooldown;
			this.AutoInputCooldown = 0f;
			this._hitWall = false;
			this._character.BodyComponent.Displacement.Acceleration = Vector3.Zero;
			this._character.BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
			this._localTimer = 3f;
			if (!this._character.IsVisibleOnScreen)
			{
				this._localTimer = 0f;
			}
			this._character.StartAttack(this._owner.GetSwingingKickAttack(), false, HomingDataType.Normal, true, AttackPhase.Normal);
			AudioManagerBase.Singleton.PlaySound(this._owner.WebSwingKickStartSound, -1);
		}

		/// <summary>
		/// The shared per-frame update for both the swing and the kick states.
		/// </summary>
		public void UpdateBaseStateWebSwing(float deltaTime)
		{
			if (this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState)
			{
				AudioManagerBase.Singleton.PlaySound(this._owner.WebSwingKickSwingLoopSound, -1);
			}
			else
			{
				AudioManagerBase.Singleton.PlaySound(this._owner.WebSwingSwingLoopSound, -1);
			}
			// The attack update runs before the frozen check, so a kick's attack keeps ticking
			// while the character is frozen.
			if (this._character.CurrentAttack != null && this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState)
			{
				this._character.UpdateAttack(deltaTime, HomingDataType.Normal);
			}
			if (this._character.IsFrozen)
			{
				return;
			}
			// Builds the rope vector from a yaw of 0 or π by facing and a tilt of _angle, scaled
			// by the radius. The character's target is the anchor minus that vector.
			Vector3 integrateVector = ParisMath.Vector3FromAnglePair(new AnglePair(this._character.IsFacingRight ? 0f : MathHelper.Pi, this._angle)) * this._distanceFromAnchor;
			Vector3 delta = this._attachedPosition - integrateVector - this._character.Position;
			this._character.BodyComponent.Displacement.MaxSpeed = Vector3.Zero;
			this._character.BodyComponent.Displacement.Speed = ((deltaTime > 0f) ? (delta / deltaTime) : Vector3.Zero);
			this._character.BodyComponent.Displacement.Acceleration = ((deltaTime > 0f) ? (ParisMath.Abs(delta) / deltaTime) : Vector3.Zero);
			this._character.BodyComponent.FallThru = true;
			if (this._owner.WebSwingRenderDebug)
			{
				this._tempBuffer.Add(this._character.Position);
			}
			this._localTimer -= deltaTime;
			this.Cooldown -= deltaTime;
			// Mid-swing input chains moves once the cooldown is negative: jump during a kick
			// requests a web swing, and attack during a web swing requests a kick. The return
			// skips the rest of this frame's motion.
			if (this._owner.WebSwingFSM.CurrentState != this._owner.WebSwingState && this.Cooldown < 0f && this._player != null && this._player.ShouldJump())
			{
				this.RequestWebSwing();
				return;
			}
			if (this._owner.WebSwingFSM.CurrentState != this._owner.SwingingKickState && this.Cooldown < 0f && this._player != null && this._player.ShouldAttack())
			{
				this.RequestSwingingKick();
				return;
			}
			// Only the authority side ends the swing. The triggers are a horizontal collision
			// against the facing direction, any playfield Z collision, an expired timer, or a
			// completed turnaround.
			if (this._character.HasAuthority && ((this._character.BodyComponent.CameraCollision.X != 0f && Math.Sign(this._character.BodyComponent.CameraCollision.X) != (this._character.IsFacingRight ? 1 : -1)) || (this._character.BodyComponent.PlayfieldCollision.X != 0f && Math.Sign(this._character.BodyComponent.PlayfieldCollision.X) != (this._character.IsFacingRight ? 1 : -1)) || this._character.BodyComponent.PlayfieldCollision.Z != 0f || this._localTimer < 0f || this._reversalCount > 0))
			{
				if (this._character.BodyComponent.CameraCollision.X != 0f && Math.Sign(this._character.BodyComponent.CameraCollision.X) != (this._character.IsFacingRight ? 1 : -1))
				{
					this._hitWall = true;
				}
				else if (this._character.BodyComponent.PlayfieldCollision.X != 0f && Math.Sign(this._character.BodyComponent.PlayfieldCollision.X) != (this._character.IsFacingRight ? 1 : -1))
				{
					this._hitWall = true;
				}
				this._owner.StopWebSwing();
				return;
			}
			Vector3 currentPosition = this._character.Position;
			Vector2 dir = (this._player != null) ? this._player.Controller.GetDirection(false) : Vector2.Zero;
			float turnAroundThresholdAngle = ParisMath.DegreeToRadian(this._owner.WebSwingTurnAroundThresholdAngleDegrees);
			float angleAccel = ParisMath.DegreeToRadian(this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState ? this._owner.WebSwingKickAngleAccelDegrees : this._owner.WebSwingAngleAccelDegrees);
			float angleMaxSpeed = ParisMath.DegreeToRadian(this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState ? this._owner.WebSwingKickAngleMaxSpeedDegrees : this._owner.WebSwingAngleMaxSpeedDegrees);
			// Turnaround is only checked while the character's Y is below the anchor's Y plus
			// WebSwingReverseHeight and the character is not touching the playfield.
			if (this._character.Position.Y < this._attachedPosition.Y + this._owner.WebSwingReverseHeight && !this._character.BodyComponent.CollidingWithPlayfield)
			{
				// Both signs are multiplied by facing, so the checks below work in facing-relative
				// terms.
				int angleSpeedSign = Math.Sign(this._angleSpeed) * (this._character.IsFacingRight ? 1 : -1);
				int angleSign = Math.Sign(this._angleDirection) * (this._character.IsFacingRight ? 1 : -1);
				// Flips when the character has passed the anchor by the threshold in +X, or the
				// angle is within the threshold of π, while moving and accelerating forward. For
				// example, with anchor X 100, character X 140 and threshold 30, -40 < -30
				// triggers.
				if ((this._attachedPosition.X - currentPosition.X < -this._owner.WebSwingTurnAroundThresholdX || this._angle >= Math.PI - (double)turnAroundThresholdAngle) && angleSpeedSign >= 0 && angleSign >= 0)
				{
					this._angleDirection *= -1f;
					this._reversalCount++;
					if (this._owner.WebSwingCanLeanWithController)
					{
						this._holding = (dir.X != 0f);
					}
				}
				else if ((this._attachedPosition.X - currentPosition.X > this._owner.WebSwingTurnAroundThresholdX || this._angle <= turnAroundThresholdAngle) && angleSpeedSign <= 0 && angleSign <= 0)
				{
					this._angleDirection *= -1f;
					this._reversalCount++;
					if (this._owner.WebSwingCanLeanWithController)
					{
						this._holding = (dir.X != 0f);
					}
				}
				if (this._reversalCount >= 1)
				{
					// After a reversal, at most 0.05 seconds remain on the timer.
					this._localTimer = Math.Min(this._localTimer, 0.05f);
				}
			}
			if (this._owner.WebSwingCanLeanWithController)
			{
				// Input with the same sign as the angle starts holding. Holding then lasts while
				// any horizontal input stays, and clears when the stick is released.
				if (dir.X != 0f)
				{
					if (Math.Sign(dir.X) == Math.Sign(this._angle))
					{
						this._holding = true;
					}
					if (this._holding)
					{
						angleAccel *= this._owner.WebSwingLeanSpeedMultiplier;
						angleMaxSpeed *= this._owner.WebSwingLeanSpeedMultiplier;
					}
				}
				else
				{
					this._holding = false;
				}
			}
			// The rope speed moves toward WebSwingDistanceMaxSpeed at WebSwingDistanceAccel per
			// second and is clamped at it from either side.
			if (this._distanceSpeed < this._owner.WebSwingDistanceMaxSpeed)
			{
				this._distanceSpeed += deltaTime * this._owner.WebSwingDistanceAccel;
				if (this._distanceSpeed > this._owner.WebSwingDistanceMaxSpeed)
				{
					this._distanceSpeed = this._owner.WebSwingDistanceMaxSpeed;
				}
			}
			else if (this._distanceSpeed > this._owner.WebSwingDistanceMaxSpeed)
			{
				this._distanceSpeed -= deltaTime * this._owner.WebSwingDistanceAccel;
				if (this._distanceSpeed < this._owner.WebSwingDistanceMaxSpeed)
				{
					this._distanceSpeed = this._owner.WebSwingDistanceMaxSpeed;
				}
			}
			if (this._distanceFromAnchor < this._targetDistanceFromAnchor)
			{
				this._distanceFromAnchor += deltaTime * this._distanceSpeed;
				if (this._distanceFromAnchor > this._targetDistanceFromAnchor)
				{
					this._distanceFromAnchor = this._targetDistanceFromAnchor;
				}
			}
			else if (this._distanceFromAnchor > this._targetDistanceFromAnchor)
			{
				this._distanceFromAnchor -= deltaTime * this._distanceSpeed;
				if (this._distanceFromAnchor < this._targetDistanceFromAnchor)
				{
					this._distanceFromAnchor = this._targetDistanceFromAnchor;
				}
			}
			this._angleSpeed += deltaTime * angleAccel * this._angleDirection;
			// The speed is clamped only on the side of the current direction. Speed carried the
			// other way is left to decay through acceleration.
			this._angleSpeed = ((this._angleDirection < 0f) ? Math.Max(this._angleSpeed, -angleMaxSpeed) : Math.Min(this._angleSpeed, angleMaxSpeed));
			this._angle += deltaTime * this._angleSpeed;
			// Wraps the angle into [-π, π]. This keeps the turnaround test near π meaningful.
			while (this._angle < -MathHelper.Pi)
			{
				this._angle += MathHelper.TwoPi;
			}
			while (this._angle > MathHelper.Pi)
			{
				this._angle -= MathHelper.TwoPi;
			}
			// On a Z collision the rope shortens by the collision depth rounded up, and the target
			// by that depth plus 16, both floored at 4. For example, depth 2.3 gives 3, radius 50
			// becomes 47, and the target becomes 28. Rope and angular speeds jump to their maxima.
			if (this._character.BodyComponent.HasCollidedWithPlayfieldOnZ)
			{
				float zCollide = (float)Math.Ceiling((double)Math.Abs(this._character.BodyComponent.PlayfieldCollision.Z));
				float hesitation = zCollide + 16f;
				this._distanceFromAnchor = Math.Max(this._distanceFromAnchor - zCollide, 4f);
				this._targetDistanceFromAnchor = Math.Max(this._distanceFromAnchor - hesitation, 4f);
				this._distanceSpeed = this._owner.WebSwingDistanceMaxSpeed;
				this._angleSpeed = angleMaxSpeed * this._angleDirection;
			}
		}

		/// <summary>
		/// Always draws the rope. Its start is the character's "SwingPoint" anchor, or its position
		/// if that anchor is missing. The debug trail, the line to the anchor, and the circles at
		/// half scale are drawn only with WebSwingRenderDebug.
		/// </summary>
		public void RenderDebugBaseStateWebSwing()
		{
			if (this._owner.WebSwingRenderDebug)
			{
				foreach (Vector3 vector in this._tempBuffer)
				{
					global::Paris.Engine.Graphics.Renderer.Singleton.DrawDot(vector.To2D(), ColorHelper.WithAlpha(Color.Red, 0.5f), 0f);
				}
			}
			Vector3? anchorPoint = this._character.GetAnchorPoint("SwingPoint", true, true);
			Vector2 anchorStartV2 = (anchorPoint != null) ? anchorPoint.GetValueOrDefault().To2D() : this._character.Position.To2D();
			if (this._owner.WebSwingRenderDebug)
			{
				global::Paris.Engine.Graphics.Renderer.Singleton.DrawLine(anchorStartV2, this._attachedPosition.To2D(), Color.Orange, 0f);
			}
			Vector2 anchorStartV2_ = anchorStartV2;
			Vector3 swingOffset = (this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState) ? this._owner.WebSwingKickAnchorOffsetVisual : this._owner.WebSwingAnchorOffsetVisual;
			// The visible rope end uses the visual offset from _startPosition, which can differ
			// from the physics anchor _attachedPosition.
			Vector2 anchorEndV2 = (this._startPosition + swingOffset.InvertFacing(this._character.IsFacingRight)).To2D();
			float layer = 1f;
			Actor2d owner = this._owner as Actor2d;
			if (owner != null)
			{
				// Draws the rope at the owner's render priority when the owner is an Actor2d,
				// otherwise at layer 1.
				layer = owner.GetRenderPriority();
			}
			global::Paris.Engine.Graphics.Renderer.Singleton.DrawLine(anchorStartV2_, anchorEndV2, Color.White, layer);
			if (this._owner.WebSwingRenderDebug)
			{
				float ratio = 0.5f;
				global::Paris.Engine.Graphics.Renderer.Singleton.DrawCircle(anchorStartV2, this._owner.WebSwingEndDistanceFromAnchor * ratio, Color.Cyan, 0f);
				global::Paris.Engine.Graphics.Renderer.Singleton.DrawCircle(anchorStartV2, this._distanceFromAnchor * ratio, Color.Magenta, 0f);
			}
		}

		/// <summary>
		/// When chaining into another swing or kick, the physics is left for that state's start to
		/// set up. Otherwise gravity, release speed and cooldown are restored here.
		/// </summary>
		public void EndBaseStateWebSwing()
		{
			if (this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState)
			{
				AudioManagerBase.Singleton.PlaySound(this._owner.WebSwingKickEndSound, -1);
			}
			else
			{
				AudioManagerBase.Singleton.PlaySound(this._owner.WebSwingEndSound, -1);
			}
			if (this._character.CurrentAttack != null && this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState)
			{
				this._character.StopAttack(false);
			}
			if (this._owner.WebSwingFSM.NextState != this._owner.SwingingKickState && this._owner.WebSwingFSM.NextState != this._owner.WebSwingState)
			{
				this._character.BodyComponent.CollideWithCameraBoundaryTop = true;
				this._character.BodyComponent.Displacement.MaxSpeed = Vector3.Zero.WithZ(this._character.GravityMaxSpeed);
				this.Cooldown = 0f;
				if (this._hitWall)
				{
					// Replaces the whole speed with WebSwingHitWallSpeedX along UnitX flipped for
					// facing. The Z part is then set just below.
					this._character.BodyComponent.Displacement.Speed = Vector3.UnitX.InvertFacing(this._character.IsFacingRight) * this._owner.WebSwingHitWallSpeedX;
					this.AutoInputCooldown = this._owner.WebSwingHitWallAutoInputCoooldown;
				}
				// A kick leaves WebSwingKickRepeatCooldown and the kick release Z speed. A web
				// swing leaves WebSwingPostStateCooldown and the normal release Z speed.
				if (this._owner.WebSwingFSM.CurrentState == this._owner.SwingingKickState)
				{
					this.Cooldown = this._owner.WebSwingKickRepeatCooldown;
					this._character.BodyComponent.Displacement.Speed = this._character.BodyComponent.Displacement.Speed.WithZ(this._owner.WebSwingKickReleaseSpeedZ);
				}
				else
				{
					this.Cooldown = this._owner.WebSwingPostStateCooldown;
					this._character.BodyComponent.Displacement.Speed = this._character.BodyComponent.Displacement.Speed.WithZ(this._owner.WebSwingReleaseSpeedZ);
				}
				this._character.BodyComponent.Displacement.Acceleration = new Vector3(this._owner.WebSwingDeceleration, this._owner.WebSwingDeceleration, this._character.GravityAcceleration);
				// Deceleration is forced to the same vector as the new acceleration.
				this._character.BodyComponent.Displacement.OverrideDeceleration = new Vector3?(this._character.BodyComponent.Displacement.Acceleration);
			}
		}

		/// <summary>
		/// Trail of positions for the debug overlay. It is filled only while WebSwingRenderDebug is
		/// on and cleared at each swing or kick start.
		/// </summary>
		protected List<Vector3> _tempBuffer = new List<Vector3>();
	}
}
