/*
 * Keeps a fighting character's per-frame state, drawing and network copy consistent. PostTick runs
 * the frame's upkeep, including the grab checks in ValidateGrab, which rely on SetGrabTarget to
 * keep the two-way link between a grabber's GrabTarget and a victim's GrabInstigator. Render and
 * the shadow methods decide the draw order of trail, equipment, body, flash, components, overlay
 * and HUD. WritePacket and ReadPacket form one byte layout that must be read in exactly the order
 * it is written, with one-shot Replication flags cleared once their data has been sent. Turning,
 * animation message handling, camera clamping and overlay animation helpers complete the partial
 * class.
 */
using System;
using System.IO;
using System.ComponentModel.DataAnnotations;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Paris.Game.System.Components;
using Paris.Game.Data;
using Paris.Game.Effects;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Context;
using Paris.Engine.Effects;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Networking;
using Paris.Engine.Scene;
using Paris.Engine.Utilities;
using Paris.Game.Combat;
using Paris.Game.Attacks;

namespace Paris.Game.Actor
{
	public abstract partial class Character : Actor2d, IDamageTaker, IHealthStat, IFreezable, IPushback, IShakable, IAutoScrollObject
	{
		/// <summary>
		/// Order matters: freeze and landing update first, and overlays take the flip state before
		/// components and the shadow run their own PostTick.
		/// </summary>
		public override void PostTick(float deltaTime)
		{
			base.PostTick(deltaTime);
			TickFreeze(deltaTime);
			UpdateLanding();

			if (_overlay != null)
				_overlay.HorizontalFlipped = HorizontalFlipped;

			if (_equipmentOverlay != null)
				_equipmentOverlay.HorizontalFlipped = HorizontalFlipped;

			// When the playfield collision Z is negative and the body is still moving down, only
			// the Z speed is zeroed; X and Y speed are kept.
			if (BodyComponent != null && BodyComponent.PlayfieldCollision.Z < 0f && BodyComponent.Displacement.Speed.Z < 0f)
				BodyComponent.Displacement.Speed = BodyComponent.Displacement.Speed.WithZ(0f);

			ValidateGrab(deltaTime);

			float h;
			// DetectStep runs only when CanStepHop is true, and the character snaps up only if the
			// step top is within MaxHopStepSize. Example: Z 0, MaxHopStepSize 8, step 6 gives Z 6;
			// a step of 10 leaves Z at 0.
			if (CanStepHop && DetectStep(out h) && Position.Z + GameSettings.Singleton.MaxHopStepSize >= h)
				Position = Position.WithZ(h);

			// The thrown-reaction link is kept only while the character is in the thrown state.
			if (!IsInStateThrown)
				SyncedThrownReactionInstigator = null;

			foreach (CharacterComponent component in _components)
				component.PostTick(deltaTime);

			if (_shadow != null)
				_shadow.PostTick(deltaTime);
		}

		/// <summary>
		/// Passing null releases the current target. Otherwise this character becomes the target's
		/// instigator and last instigator, and any other character holding the target through a
		/// thrown reaction has its own grab released first.
		/// </summary>
		public void SetGrabTarget(Character target)
		{
			// A character may hold one target at a time; setting the same target again or null
			// passes the check.
			Assert.Throw(GrabTarget == null || GrabTarget == target || target == null, "Already has a grab target.");
			if (target != null)
				Assert.Throw(target.GrabInstigator == null || target.GrabInstigator == this, "Target already has a grab instigator.");

			if (GrabTarget != null && GrabTarget.GrabInstigator != null)
			{
				// Releasing a target whose instigator is a local player forces a network sync of
				// this character.
				if (GrabTarget.GrabInstigator is Player p)
				{
					if (p.PlayerInfo != null && p.PlayerInfo.IsLocalPlayer)
						ForceNetworkSync = true;
				}

				GrabTarget.GrabInstigator = null;
			}

			// Always update references first, so setter has access to new references
			if (GrabTarget != target)
				GrabTarget = target;

			if (target != null)
			{
				// Update references
				target.GrabInstigator = this;
				target.LastGrabInstigator = this;
				// Once this character grabs something, its own thrown-reaction link is cleared.
				SyncedThrownReactionInstigator = null;

				// target was involved in a real throw before, or this throw is fresh
				if (target.SyncedThrownReactionInstigator != this)
				{
					// Only cancel hurt instigator grab if we're changing ownership
					if (target.SyncedThrownReactionInstigator != null)
						target.SyncedThrownReactionInstigator.SetGrabTarget(null);
					target.SyncedThrownReactionInstigator = null;
				}
			}
		}

		/// <summary>
		/// Runs only on the authority, or on the host for non-player characters. A broken
		/// instigator link must last longer than 0.5 s before it is cleared. Example: at deltaTime
		/// 0.2 the timer reads 0.2, 0.4, then 0.6, so it clears on the third frame. Any valid frame
		/// resets the timer.
		/// </summary>
		private void ValidateGrab(float deltaTime)
		{
			if (HasAuthority || (NetworkManagerBase.Singleton.IsHost && !(this is IPlayer)))
			{
				if (GrabInstigator != null)
				{
					if (GrabInstigator.GrabTarget != this || !GrabInstigator.Active)
					{
						_grabInstigatorValidateTimer += deltaTime;
						if (_grabInstigatorValidateTimer > 0.5f)
							GrabInstigator = null;
					}
					else
						_grabInstigatorValidateTimer = 0.0f;
				}
				else
					_grabInstigatorValidateTimer = 0.0f;

				// The grabber side is stricter: if the target no longer names this character as
				// its instigator, the grab is released at once.
				if (GrabTarget != null && GrabTarget.GrabInstigator != this)
					SetGrabTarget(null);
			}
		}

		protected virtual void RenderShadowLayers(bool reticle)
		{
			var type = ShadowRenderer.GetEffectiveShadowType(_shadow.ShadowType);
			// Reticle passes return before any shadow is drawn.
			if (reticle)
				return;

			float priority = this.GetRenderFlatPriority();
			if (ShouldRenderPrimaryShadow)
			{
				_shadow.Render(priority);

				// The equipment shadow copies the body shadow's floor height so both land on the
				// same surface.
				if (_shadowEquipment != null && _equipmentOverlay.Visible)
				{
					_shadowEquipment.FloorHeight = _shadow.FloorHeight;
					_shadowEquipment.Render(priority);
				}
			}
		}

		public virtual void ToggleShadow(bool value, bool shadowSpawnToggled = false)
		{
			// Both the body shadow and the equipment shadow take the same visibility.
			_shadowHiddenSpawnToggled = shadowSpawnToggled;
			_shadow.Visible = value;
			if (_shadowEquipment != null)
				_shadowEquipment.Visible = value;
		}

		public override void RenderShadow()
		{
			// Shadows draw only while the character is on screen and shadows are enabled; base
			// rendering runs either way.
			if (IsVisibleOnScreen && ShouldRenderShadow)
				RenderShadowLayers(false);

			base.RenderShadow();
		}

		public override void RenderFlat()
		{
			if (IsVisibleOnScreen)
			{
				this.GetRenderFlatPriority();
				if (ShouldRenderShadow)
					RenderShadowLayers(true);
			}

			base.RenderFlat();
		}

		/// <summary>
		/// Empty hook for subclasses, called in Render after the tinted flash and before
		/// front-drawn equipment.
		/// </summary>
		protected virtual void RenderCustomOverlay(float priority)
		{
			
		}

		/// <summary>
		/// EquipmentRenderInFront picks one of two passes, so equipment is drawn once: before
		/// base.Render (behind the body) or after it (in front).
		/// </summary>
		public override void Render()
		{
			float priority = this.GetRenderPriority();

			// Trail
			if (this.ShouldRenderAnimator)
			{
				// The trail is skipped in editor mode.
				if (!ContextManager.Singleton.EditorMode)
					_trail?.Render(priority);

				if (!EquipmentRenderInFront)
				{
					if (IsVisibleOnScreen && Animator.VisibleAndRendered)
						RenderEquipment(priority);
				}
			}

			// Regular Object Rendering
			base.Render();

			// Renders after EntCharacters, before Particles
			if (this.ShouldRenderAnimator)
			{
				if (IsVisibleOnScreen && Animator.VisibleAndRendered)
				{
					// Tinted Flash
					if (_tintedFlashFX.Active)
						_tintedFlashFX.Render(Animator, priority);

					RenderCustomOverlay(priority);

					if (EquipmentRenderInFront)
					{
						RenderEquipment(priority);
					}

					foreach (CharacterComponent component in _components)
						component.Render(priority);

					if (_overlay != null && _overlay.Visible)
					{
						// The overlay takes the body's current animation texture so both show the
						// same sheet, and the flash is also applied to the overlay animator.
						_overlay.CurrentAnimationTextureID = Animator.CurrentAnimationTextureID;
						_overlay.IsCustomRendered = false;
						if (_tintedFlashFX.Active)
						{
							_tintedFlashFX.Render(_overlay.Animator, priority);
						}
					}

					// HUD
					RenderReinforcedArmorHUD(priority);
				}
			}
		}

		private void RenderEquipment(float priority)
		{
			// Draws nothing when there is no equipment overlay or it is hidden.
			if (_equipmentOverlay?.Visible ?? false)
				_equipmentOverlay.RenderAnimator(priority);
		}

		/// <summary>
		/// The first bool says whether authority data follows; when false, only base data is
		/// written. forGameSync forces full state, while normal updates send some fields only when
		/// their Replication flag is set, then clear that flag.
		/// </summary>
		public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
		{
			bool isAuthority = HasAuthority || forGameSync;
			packetWriter.Write(isAuthority);

			if (isAuthority)
			{
				// The current hit result is sent on full sync or when flagged.
				bool hasHitReceivedResult = (_currentHitReceivedResult != null) && (forGameSync || Replication.ReplicateCurrentHitReceivedResult);
				packetWriter.Write(hasHitReceivedResult);
				if (hasHitReceivedResult)
				{
					_currentHitReceivedResult.WritePacket(packetWriter);

					Replication.ReplicateCurrentHitReceivedResult = false;
				}

				// The instantaneous hit result ignores forGameSync and is nulled after writing, so
				// each one is sent at most once.
				bool hasInstantaneousHitReceivedResult = (_instantaneousHitReceivedResult != null) && Replication.ReplicateInstantaneousHitReceivedResult;
				packetWriter.Write(hasInstantaneousHitReceivedResult);
				if (hasInstantaneousHitReceivedResult)
				{
					_instantaneousHitReceivedResult.WritePacket(packetWriter);
					Replication.ReplicateInstantaneousHitReceivedResult = false;

					// Unlike *_currentHitReceivedResult, _instantaneousHitReceivedResult relies on being set to null after every "use", per hit process (in ProcessAttackResult() function,
					// to be exact)
					_instantaneousHitReceivedResult = null;
				}

				// Two homing slots; the reader turns the slot index into a HomingDataType.
				for (int i = 0; i < 2; i++)
				{
					bool hasHomingData = _homingTimer[i].HasValue && (forGameSync || Replication.ReplicateHomingData[i]);
					packetWriter.Write(hasHomingData);
					if (hasHomingData)
					{
						NetworkHelper.WriteGORef(packetWriter, _homingTarget[i]);
						packetWriter.Write(_homingTimer[i] ?? 0f);
						packetWriter.Write(_homingSpeedY[i]);
						Replication.ReplicateHomingData[i] = false;
					}
				}

				// The grab target is written whenever one exists, not only when
				// ReplicateGrabTarget is set; the flag is just cleared.
				bool hasGrabTarget = GrabTarget != null;
				packetWriter.Write(hasGrabTarget);
				if (hasGrabTarget)
				{
					NetworkHelper.WriteGORef(packetWriter, GrabTarget);
					Replication.ReplicateGrabTarget = false;
				}

				bool hasGrabInstigator = GrabInstigator != null;
				packetWriter.Write(hasGrabInstigator);
				if (hasGrabInstigator)
					NetworkHelper.WriteGORef(packetWriter, GrabInstigator);

				// A full sync writes the thrown block even when not thrown, so the reader always
				// finds it.
				bool isInStateThrown = forGameSync || IsInStateThrown;
				packetWriter.Write(isInStateThrown);
				if (isInStateThrown)
				{
					NetworkHelper.WriteGORef(packetWriter, SyncedThrownReactionInstigator);
					packetWriter.Write(_hasBounced);
					packetWriter.Write(HurtOnThrownBounce);
					bool bounceFactorHasValue = _bounceFactor.HasValue;
					packetWriter.Write(bounceFactorHasValue);
					if (bounceFactorHasValue)
					{
						packetWriter.Write(_bounceFactor.Value);
					}
				}

					// The attack ID is followed by the damage info's AttackID, or 0 without damage
					// info; the reader compares that number with the last one it saw.
					bool hasCurrentAttack = CurrentAttack != null;
					packetWriter.Write(hasCurrentAttack);
					if (hasCurrentAttack)
					{
						NetworkHelper.Write(packetWriter, CurrentAttack.ID);
						packetWriter.Write(CurrentAttackDamageInfo?.AttackID ?? 0);
					}

				bool replicateLastAttacker = forGameSync || Replication.ReplicateLastAttacker;
				packetWriter.Write(replicateLastAttacker);
				if (replicateLastAttacker)
				{
					NetworkHelper.WriteGORef(packetWriter, LastAttacker);
					Replication.ReplicateLastAttacker = false;
				}

				packetWriter.Write(HorizontalFlipped);
				// HP is always written. Armor HP follows only when the max armor HP is above zero,
				// with a bool telling the reader whether to expect it.
				packetWriter.Write(HP);

				// Reinforced armor HP
				packetWriter.Write(ReinforcedArmorMaxHP > 0);
				if (ReinforcedArmorMaxHP > 0)
				{
					packetWriter.Write(ReinforcedArmorHP);
				}
			}

			base.WritePacket(packetWriter, forGameSync);
			// The freezable is told replication is done only after the base data has been written.
			_freezable.OnReplicationDone();
		}

		/// <summary>
		/// Reads fields in the same order as WritePacket. The hit, grab and attack blocks are read
		/// only when the leading authority bool is true.
		/// </summary>
		public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
		{
			var role = RemoteRole;

			bool syncGrabInfo = false;
			bool processingAttackResult = false;
			if (packetReader.ReadBoolean())
			{
				if (packetReader.ReadBoolean())
				{
					// The result is always read, even when skipped, so the stream stays aligned.
					// It applies on the host, or when its instigator is null or has no authority
					// on this peer.
					var result = new AttackResultEx(packetReader);
					if (NetworkManagerBase.Singleton.IsHost || result.Instigator == null || !result.Instigator.HasAuthority)
					{
						_pendingHitReceivedResult = result;

						if (!forGameSync)
							_pendingHitReceivedResult.SpawnHitFX();

						ProcessAttackResult(_pendingHitReceivedResult);

						processingAttackResult = true;
					}
				}
				if (packetReader.ReadBoolean())
				{
					// If both hit results arrive, this second one overwrites the pending result,
					// and the message below reports it.
					var result = new AttackResultEx(packetReader);

					if (NetworkManagerBase.Singleton.IsHost || result.Instigator == null || !result.Instigator.HasAuthority)
					{
						_pendingHitReceivedResult = result;

						if (!forGameSync)
							_pendingHitReceivedResult.SpawnHitFX();

						ProcessAttackResult(_pendingHitReceivedResult);
						processingAttackResult = true;
					}
				}

					for (int i = 0; i < 2; i++)
					{
						if (packetReader.ReadBoolean())
						{
							_homingTarget[i] = (Character)NetworkHelper.ReadGORef(packetReader);
							_homingTimer[i] = new float?(packetReader.ReadSingle());
							_homingSpeedY[i] = packetReader.ReadSingle();
							// Speed from each received homing slot is applied immediately.
							ApplyHomingSpeedY((HomingDataType)i);
						}
					}

					if (packetReader.ReadBoolean())
					{
						// The grab target is replaced or cleared through SetGrabTarget, so its
						// checks and link cleanup run here too.
						SetGrabTarget((Character)NetworkHelper.ReadGORef(packetReader));
					}
					else
					{
						SetGrabTarget(null);
					}

					// This bool is the writer's has-grab-instigator flag.
					syncGrabInfo = packetReader.ReadBoolean();

					_keepAttackDataOnPacketRead = false;
					if (syncGrabInfo)
					{
						Character grabber = (Character)NetworkHelper.ReadGORef(packetReader);
						// A different grabber in the packet makes the old instigator stop its grab
						// as interrupted by the victim.
						if (grabber != GrabInstigator)
						{
							GrabInstigator?.StopGrab(StopGrabReason.VictimInterrupted);
						}

						GrabInstigator = grabber;
					}
					else
					{
						GrabInstigator = null;
					}

					// Matches the thrown block; _bounceFactor is left unchanged when no value is
					// sent.
					if (packetReader.ReadBoolean())
					{
						SyncedThrownReactionInstigator = (Character)NetworkHelper.ReadGORef(packetReader);
						_hasBounced = packetReader.ReadBoolean();
						HurtOnThrownBounce = packetReader.ReadBoolean();
						if (packetReader.ReadBoolean())
							_bounceFactor = packetReader.ReadSingle();
					}

				if (packetReader.ReadBoolean())
				{
					Guid hashID = NetworkHelper.ReadGuid(packetReader);
					// The flag stays true from here until base.ReadPacket returns, when it is
					// reset.
					_keepAttackDataOnPacketRead = true;//process this after assigning

					CurrentAttack = (MeleeAttackStats)AttackList.Singleton.GetAttack(hashID);

					int lastDMGID = packetReader.ReadInt32();
					// Damage info is regenerated only when the received AttackID changes. Example:
					// 7 arriving in two packets generates it once.
					if (lastDMGID != _lastPacketReadDamageInfoAttackID)
						CurrentAttackDamageInfo = CurrentAttack.GenerateDamageInfo(this);

					_lastPacketReadDamageInfoAttackID = lastDMGID;
				}
				else
				{
					CurrentAttack = null;
				}


				if (packetReader.ReadBoolean())
				{
					LastAttacker = NetworkHelper.ReadGORef(packetReader);
				}

				HorizontalFlipped = packetReader.ReadBoolean();

				// A rise in HP goes through Heal with the difference, and a drop is assigned
				// directly. Example: 50 to 70 calls Heal(20); 50 to 30 sets HP to 30.
				int prevHP = HP;
				int newHP = packetReader.ReadInt32();
				if (newHP > prevHP)
					Heal(newHP - prevHP);
				else
					HP = newHP;

				// Reinforced armor HP
				int prevReinforcedHP = ReinforcedArmorHP;
				// Armor HP keeps its old value when the packet has none, so its damage below is
				// then 0.
				if (packetReader.ReadBoolean()) // exists
					ReinforcedArmorHP = packetReader.ReadInt32();

				if (processingAttackResult)
				{
					// Damage is the HP lost while reading. Example: 50 before and 30 after reports
					// 20, sent to all subscribers with the pending hit result.
					int actualHPDamage = prevHP - HP;
					int actualReinforcedHPDamage = prevReinforcedHP - ReinforcedArmorHP;

					// Create a packet to send to event subscribers about the hit result
					SendMessageAll((int)GameMessageType.CharacterAttacked, new AttackResultExtraInfo(
						_pendingHitReceivedResult,
						HP,
						actualHPDamage,
						IsDead,

						Position,
						HorizontalFlipped,
						actualReinforcedHPDamage), false, false);
				}
			}

			// Deserialize for GameObject data
			bool superActiveStatus = base.ReadPacket(packetReader, forGameSync);
			_keepAttackDataOnPacketRead = false;

			// Grab info received from a client-owned player makes the grabber replicate the grab
			// start with this character as victim.
			if (RemoteRole == NetworkRole.Client)
			{
				// Grabber is a player (client) telling the host *I* grabbed its target
				if (this is Player player)
				{
					if (syncGrabInfo)
					{
						GrabInstigator?.ReplicateStartGrab(this);
					}
				}
			}

			return superActiveStatus;
		}

		/// <summary>
		/// Empty hook for subclasses; ReadPacket calls it on the grabber.
		/// </summary>
		protected virtual void ReplicateStartGrab(Character victim)
		{
		}

		/// <summary>
		/// Virtual entry point; the default turns straight away through TurnToFace, which ignores a
		/// null target.
		/// </summary>
		public virtual void TryTurnToFace(GameObject2d target)
		{
			TurnToFace(target);
		}

		public void TurnToFace(GameObject2d target)
		{
			if (target != null)
				TurnToFacePosition(target.Position);
		}

		/// <summary>
		/// Ignored while a turn is in progress. With a turn animation, the turn starts only when
		/// facing would change; the flip itself happens later in UpdateTurnAround. Without one, the
		/// character faces the position at once.
		/// </summary>
		protected virtual void TurnToFacePosition(Vector3 pos)
		{
			if (IsTurningAround)
				return;

			if (TurnAnim.IsValid)
			{
				if (Position.GetFlipToTarget(pos) != HorizontalFlipped)
				{
					// begin animation
					IsTurningAround = true;
					PlayAnimation(TurnAnim.ID, false, 1);

					// prevent actor from sliding
					BodyComponent.Displacement.Speed = Vector3.Zero;
					BodyComponent.Displacement.Acceleration = new Vector3(0.0f, 0.0f, GravityAcceleration);
					BodyComponent.Displacement.MaxSpeed = new Vector3(0.0f, 0.0f, GravityMaxSpeed);
				}
			}
			else
			{
				Face(pos);
			}
		}

		/// <summary>
		/// Returns false with no turn animation, when another animation interrupted the turn
		/// (ending the turn), or while the turn still plays. Returns true while the finished turn
		/// animation is current, flipping facing once if a turn was in progress.
		/// </summary>
		protected bool UpdateTurnAround()
		{
			if (TurnAnim.IsEmpty)
				return false;

			if (IsTurningAround)
			{
				if (Animator.CurrentAnimationName != TurnAnim.ID)
				{
					// something else started while turning around
					IsTurningAround = false;
					return false;
				}
			}
			if (Animator.Finished)
			{
				if (Animator.CurrentAnimationName == TurnAnim.ID)
				{
					// done
					if (IsTurningAround)
					{
						HorizontalFlipped = !HorizontalFlipped;
						IsTurningAround = false;
					}
					return true;
				}
			}
			return false;
		}

		public override Rectangle GetSelectionZone()
		{
			// A visible equipment overlay adds its current frame rectangle to the selectable area.
			if (_equipmentOverlay != null && _equipmentOverlay.Visible)
				return Rectangle.Union(base.GetSelectionZone(), _equipmentOverlay.GetCurrentFrameRect());
			return base.GetSelectionZone();
		}

		public override void RenderEditor()
		{
			base.RenderEditor();

			// The editor shadow sits at the playfield height under the character.
			if (Scene2d.Active != null)
				_shadow.FloorHeight = Scene2d.Active.Playfield.GetHeightAtPos(Position.ToVector2()).Height;

			// "Health Regeneration" circle
			if (Selected)
			{
				// The regeneration ellipse is half as tall as wide. Example: radius 40 draws 40 by
				// 20.
				if (EnableHealthRegen && HealthRegenAmount > 0 && HealthRegenRadius > 0.0f)
					Renderer.Singleton.DrawEllipse(
						Position2D,
						new Vector2(HealthRegenRadius, HealthRegenRadius / 2.0f),
						2,
						Color.LightGreen);

				// Staggered FX
				Renderer.Singleton.DrawDot(
					(Position + StaggerFXPivot).To2D(),
					Color.DarkOrange);
			}
		}

		/// <summary>
		/// Each debug line moves the text position down 8 units. Speed, max speed and acceleration
		/// show only while Left Shift is held.
		/// </summary>
		public override void RenderDebug()
		{
			base.RenderDebug();

			if (Active)
			{
				if (InputManagerBase.Singleton.IsKeyPressed(Keys.LeftShift))
				{
					Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition,
						string.Format("Spd {0} {1} {2}",
							BodyComponent.Displacement.Speed.X, BodyComponent.Displacement.Speed.Y, BodyComponent.Displacement.Speed.Z),
						Color.Yellow, Color.Black);
					DebugTextPosition.Y += 8.0f;

					Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition,
						string.Format("MxSpd {0} {1} {2}",
							BodyComponent.Displacement.MaxSpeed.X, BodyComponent.Displacement.MaxSpeed.Y, BodyComponent.Displacement.MaxSpeed.Z),
						Color.Yellow, Color.Black);
					DebugTextPosition.Y += 8.0f;

					Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition,
						string.Format("Acc {0} {1} {2}",
							BodyComponent.Displacement.Acceleration.X, BodyComponent.Displacement.Acceleration.Y, BodyComponent.Displacement.Acceleration.Z),
						Color.Yellow, Color.Black);
					DebugTextPosition.Y += 8.0f;
				}
			}

			if (DebugSettings.Singleton.GameObject.Enabled)
			{
				// HP
				if (DebugSettings.Singleton.GameObject.DebugInfo.ShowHP)
				{
					Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition,
						string.Format("HP {0}/{1}", HP, MaxHP),
						Color.Yellow, Color.Black);
					DebugTextPosition.Y += 8.0f;
				}

				// Status Effects
				if (DebugSettings.Singleton.GameObject.DebugInfo.ShowStatusEffects)
					DebugTextPosition = StatusEffectList.RenderDebug(DebugTextPosition, 0.0f);

				{
					if (GrabTarget != null)
					{
						Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition,
							"GrabTarget: " + GrabTarget.Name,
							Color.Yellow, Color.Black);
						DebugTextPosition.Y += 8.0f;
					}
					if (GrabInstigator != null)
					{
						Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition,
							"GrabInstigator: " + GrabInstigator.Name,
							Color.Yellow, Color.Black);
						DebugTextPosition.Y += 8.0f;
					}
				}
			}
		}

		/// <summary>
		/// Equipment animator messages go through the same handlers as the body's, tagged with the
		/// equipment animator.
		/// </summary>
		private void EquipmentAnimationStringMessageTriggered(object sender, AnimationStringMessageEventArgs e)
		{
			AnimationStringMessageReceived(_equipmentOverlay.Animator, e.Message);
		}

		private void EquipmentAnimationCustomMessageTriggered(object sender, AnimationCustomMessageEventArgs e)
		{
			AnimationCustomMessageReceived(_equipmentOverlay.Animator, e.Message);
		}

		public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
		{
			// Base handling always runs first; missing message data then returns early.
			base.AnimationCustomMessageReceived(animator, message);

			switch (message.Type)
			{
				case CustomMessageTypes.CombatReactionAnimationMessage:
				{
					var data = message.GetData<CombatReactionAnimationMessageData>();

					if (data == null)
						return;

					switch (data.ReactionState)
					{
						case CombatReactionAnimationMessageData.Reaction.AttackAnticipationEnd:
						{
							OnAttackAnticEnd();
						}
						break;
						case CombatReactionAnimationMessageData.Reaction.AttackRecoveryStart:
						{
							OnAttackRecoveryStart();
						}
						break;
						case CombatReactionAnimationMessageData.Reaction.SpawnProjectile:
						{
							// Projectiles spawn only on the authority and when the current attack
							// has projectile steps; AttackShotIndex picks the step and the message
							// supplies the anchor.
							if (HasAuthority)
							{
								var steps = CurrentAttack?.ProjectileAttackSteps;
								if (steps != null && steps.Count > 0)
								{
									var pas = GetProjectileAttackStep(CurrentAttack, AttackShotIndex);
									var projectileParams = GetCurrentProjectileSpawnInfo(
										projectileAttack: pas.ProjectileAttack, 
										anchorName: data.Anchor,
										animIndex: 0);
									ShootProjectileAttack(projectileParams);
								}
							}
						}
						break;
						case CombatReactionAnimationMessageData.Reaction.AttackImpact:
						{
							OnHurtCombatReaction();
						}
						break;
						case CombatReactionAnimationMessageData.Reaction.DisableArmor:
						{
							// Turns off the attack armor flag.
							_isAttackArmorActive = false;
						}
						break;
					}
				}
				break;
				case CustomMessageTypes.ShakeObject:
				{
					var data = message.GetData<ShakeObjectAnimationMessageData>();

					if (data == null)
						return;

					// Shake data is applied only when it targets this character.
					if (data.ApplyToSelf)
					{
						ApplyShakeAnimationMessage(data);
					}
				}
				break;
			}

		}

		/// <summary>
		/// A grabber damages its target with the current attack from its own position, forcing the
		/// target hurtable and restoring the old value afterwards. Without a target, the character
		/// takes its reaction damage. Either way the bounce sound plays on every peer.
		/// </summary>
		protected virtual void OnHurtCombatReaction()
		{
			if (HasAuthority)
			{
				if (GrabTarget != null)
				{
					var damageTaker = GrabTarget.DamageTaker;
					var oldCanBeHurt = damageTaker.CanBeHurt;
					damageTaker.CanBeHurt = true;

					// Reset to normal in case is wasn't already
					GrabTarget.HurtOnThrownBounce = false;

					GrabTarget.ApplyAttackDirect(Position, CurrentAttackDamageInfo, 0);

					damageTaker.CanBeHurt = oldCanBeHurt;
				}
				else
				{
					Hurt(_reactionDamage);
				}
			}

			AudioManagerBase.Singleton.PlaySound(BounceSound);
		}


		public void ApplyShakeAnimationMessage(ShakeObjectAnimationMessageData data)
		{
			if (data == null)
				return;

			if (_shakable != null)
			{
				// A positive duration starts a shake; zero or negative stops it.
				if (data.Duration > 0.0f)
				{
					_shakable.StartShake(data.Duration, data.Frequency, data.Amplitude);
				}
				else
				{
					_shakable.StopShake();
				}
			}
		}


		/// <summary>
		/// _processKill is false while the kill message is sent, so a nested Kill call in that time
		/// does nothing.
		/// </summary>
		public virtual void Kill()
		{
			if (HasAuthority && _processKill)
			{
				_processKill = false;

				MessageExtraInfo extra = new CharacterKillExtraInfo(this);
				SendMessage(this, (int)GameNetworkMessageType.CharacterKill, extra, true, true);

				_processKill = true;
			}
		}

		public void EnableFallOffBottomIfKO()
		{
			// Only a knocked-out character stops colliding with the camera's bottom edge.
			if (IsKO)
				BodyComponent.CollideWithCameraBoundaryBottom = false;
		}

		/// <summary>
		/// Camera bounds shrink by at least 1 on each side, and the body rectangle is placed in
		/// screen space by subtracting Z and the follow offset's Z. Only Y moves, and the top edge
		/// is checked before the bottom. Example: bounds top 100, body top 90 gives Y plus 10.
		/// </summary>
		protected void SnapInsideCameraBounds()
		{
			GameCamera2d camera = Scene2d.Active?.CurrentCamera;
			if (camera != null)
			{
				var area = camera.GetCollisionBounds();
				// Without a camera follow position the offset is zero.
				var characterPos = CameraFollowPosition ?? Position;
				var camOffset = characterPos - Position;

				var camBounds = area.InflateExt(
					-Math.Max(1, BodyComponent.CameraBoundsOffsetHorizontal),
					-Math.Max(1, BodyComponent.CameraBoundsOffsetVertical));

				var bodyRect = new Rectangle(
					(int)Position.X + BodyComponent.CollisionRect.X,
					(int)(Position.Y - Position.Z - camOffset.Z) + BodyComponent.CollisionRect.Y,
					BodyComponent.CollisionRect.Width, BodyComponent.CollisionRect.Height);

				if (bodyRect.Top < camBounds.Top && BodyComponent.CollideWithCameraBoundaryTop)
				{
					float diffY = camBounds.Top - bodyRect.Top;
					Position = Position.WithY(Position.Y + diffY);
				}
				else if (bodyRect.Bottom > camBounds.Bottom && BodyComponent.CollideWithCameraBoundaryBottom)
				{
					float diffY = camBounds.Bottom - bodyRect.Bottom;
					Position = Position.WithY(Position.Y + diffY);
				}
			}
		}

		/// <summary>
		/// Copies frame, delay and play speed so the overlay stays in step with the body animator.
		/// </summary>
		protected virtual void SyncOverlay()
		{
			if (_overlay != null)
			{
				_overlay.Animator.CurrentFrameID = Animator.CurrentFrameID;
				_overlay.Animator.Delay = Animator.Delay;
				_overlay.Animator.PlaySpeed = Animator.PlaySpeed;
			}
		}

		public virtual void PlayOverlayAnimation(string name, bool keepFrame = false, float speed = 1.0f)
		{
			if (_overlay != null)
			{
				_overlay.TryPlay(name, keepFrame, speed);
				// When the frame is kept, the overlay also takes the body's delay so it continues
				// in step.
				if (keepFrame)
					_overlay.Animator.Delay = Animator.Delay;
			}
		}

		public void StopOverlayAnimation()
		{
			if (_overlay != null)
			{
				// Stops only the overlay animation; the body animator keeps playing.
				_overlay.Stop(false);
			}
		}
	}
}
