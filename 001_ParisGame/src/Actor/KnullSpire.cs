/*
 * This is a breakable spawner linked to a Knull owner. When its animation raises "SpireActive", it
 * marks itself active and asks the Knull to check readiness; on death it clears that flag and
 * notifies the Knull. On the authority side, spawns it creates are added to the Knull's
 * ActiveSummons. UpdateTrailItem snapshots the animator while the spire is Idle. Render draws that
 * snapshot with a tinted flash shader before the spire itself, scaling and fading it by the
 * Knull's symbiosis timer.
 */
#region

using System;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Damage;
using Paris.Engine.Effects;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;

#endregion

namespace Paris.Game.Actor
{
	public class KnullSpire : Paris.Game.Actor.BreakableSpawner
	{
		#region Constructors

		#endregion Constructors

		#region Methods

		public override void Init()
		{
			base.Init();

			// The shader exists only outside the editor. Render uses it only after a snapshot
			// exists and the spire is active with a Knull set.
			if(!GameContextManager.Singleton.EditorMode)
			{
				_shader = GameContextManager.Singleton.StandardTintedFlashShader;
				_shaderData = _shader.CreateData();
			}

			this.SpawnAnim.Source = this.Animator;
		}

		public override void Reset()
		{
			base.Reset();
			// Dropping the snapshot means no trail draws until UpdateTrailItem runs again.
			// _isActive is left unchanged here.
			_hasTrailItem = false;
		}

		public override void Tick(Single deltaTime)
		{
			base.Tick(deltaTime);
		}

		public override void AnimationStringMessageReceived(Animator2d animator, String messageName)
		{
			base.AnimationStringMessageReceived(animator, messageName);

			if(messageName == "SpireActive")
			{
				_isActive = true;

				if(this.Knull != null) this.Knull.CheckSpiresReady();
			}
		}

		public void UpdateTrailItem()
		{
			// Outside Idle the call returns early and keeps any earlier snapshot.
			if(!_fsm.IsInState((Byte)Breakable.BreakableState.Idle))
				return;

			// Copies animator values at this moment, so the trail keeps showing this frame while
			// the animator moves on.
			_fxTrailItem = new MotionTrailItem
							{
								Visible = this.Animator.Visible,
								Position2D = this.Animator.Position2D,

								AnimationID = this.Animator.CurrentAnimationID,
								FrameID = this.Animator.CurrentFrameID,

								HorizontalFlipped = this.Animator.HorizontalFlipped,
								Rotation = this.Animator.Rotation
							};

			_hasTrailItem = true;
		}

		public override void Render()
		{
			if(_hasTrailItem && _isActive && this.Knull != null)
			{
				Renderer renderer = Renderer.Singleton;

				// With timer 0.5 and loop 2, dissipatePct is 0.25. With a max scale of 1.8,
				// colorScale is 0.25 × 0.8 = 0.2, so the trail draws at Scale × 1.2. Alpha eases
				// from 1 to 0 over the loop.
				Single dissipatePct = this.Knull.SymbiosisFXTimer / this.Knull.SymbiosisFXLoopDuration;
				Single colorScale = dissipatePct * (this.Knull.SymbiosisFXColorMaxScale - 1.0f);
				Single alpha = (Single)Easing.EaseIn(1.0f, 0.0f, dissipatePct, this.Knull.SymbiosisFXTrailFadeEasing);

				_shaderData.FlashColor = this.Knull.SymbiosisFXColor;
				_shaderData.FlashMode = TintedFlashMode.Multiply;

				Rectangle animRect = this.Animator.GetCurrentFrameRect(true);

				// Pushes the current render state with only the shader swapped. Pop restores it
				// before the spire's own render.
				renderer.Push(false, renderer.CurrentPos, renderer.CurrentViewport, renderer.CurrentScale, renderer.CurrentDepthEnabled, renderer.CurrentRenderTarget, renderer.CurrentProjection, _shader, _shaderData);
				this.Animator.AnimationData.Render(_fxTrailItem.Position2D, _fxTrailItem.AnimationID, _fxTrailItem.FrameID, this.Animator.CurrentAnimationTextureID, this.Animator.CurrentShaderPaletteIndex, _fxTrailItem.HorizontalFlipped, this.Animator.VerticalFlipped, _fxTrailItem.Rotation, this.GetRenderPriority(), this.Scale * (1.0f + colorScale), this.Knull.SymbiosisFXColor.WithAlpha(alpha), null, this.Animator.OverrideTexture);
				renderer.Pop();
			}

			base.Render();
		}

		protected override void DoSpawn()
		{
			base.DoSpawn();
			// Only the authority side adds the base class's _activeSpawns to the Knull's summons.
			if(HasAuthority && this.Knull != null)
			{
				foreach(GameObject2d activeSpawn in _activeSpawns)
				{
					this.Knull.ActiveSummons.Add(activeSpawn);
				}
			}
		}

		protected override void StateIdle(StateStep stateStep, Single deltaTime)
		{
			base.StateIdle(stateStep, deltaTime);

			switch(stateStep)
			{
				case StateStep.Activate:
					{
						// Each entry into Idle rerolls the spawn timer from the DelayBetweenSpawns
						// range.
						_localTimer = DelayBetweenSpawns.GetRandomFloat();
						break;
					}
			}
		}

		protected override void StateDeath(StateStep stateStep, Single deltaTime)
		{
			base.StateDeath(stateStep, deltaTime);

			switch(stateStep)
			{
				case StateStep.Activate:
					{
						_isActive = false;

						Knull knull = _knull;
						if(knull == null)
							break;
						// Lets the Knull react to this spire being destroyed; without a Knull,
						// death only clears _isActive.
						knull.NotifySpireDeath(this);
						break;
					}
			}
		}
		#endregion Methods

		#region Fields

		private Knull _knull;
		private Boolean _isActive;

		private TintedFlashShader _shader;
		private TintedFlashShaderData _shaderData;
		private MotionTrailItem _fxTrailItem;
		private Boolean _hasTrailItem;

		#endregion Fields

		#region Properties

		public Knull Knull
		{
			get { return _knull; }
			set { _knull = value; }
		}

		public Boolean IsActive
		{
			get { return _isActive; }
		}


		#endregion Properties
	}
}
