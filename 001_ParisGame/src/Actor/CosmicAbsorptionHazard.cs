using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.GameObject;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A hazard built to emit data towards galactus' mouth.
    /// </summary>
    public class CosmicAbsorptionHazard : Hazard
    {
        #region Fields

        /// <summary>
        /// The particle effect played by this hazard, embeds its own animator.
        /// </summary>
        protected ParticleFX _absorptionDebrisFX;

        /// <summary>
        /// The galactus game object we're linking to on despawn.
        /// </summary>
        BasicAnimatedGameObject _galactus;

        /// <summary>
        /// Flags whether or not the absorption FX has already been instantiated.
        /// </summary>
        bool _hasActivated = false;
        #endregion

        #region Properties

        /// <summary>
        /// This should never be despawned by level change events, the game object owning it will manage it.
        /// </summary>
        public override bool ShouldNotifyDespawn { get { return true; } }

        /// <summary>
        /// The particle effect to spawn when the hazard animation plays.
        /// </summary>
        [ActorPath(@"FX", typeof(ParticleFX))]
        [GameObjectAttributes]
        [Category("Visual")]
        [Description("The particle effect to spawn when the hazard animation plays.")]
        public string AbsorptionParticleFXPath { get; set; } = "";

        /// <summary>
        /// The offset of Galactus' mouth from his pivot point.
        /// </summary>
        [GameObjectAttributes]
        [Category("Visual")]
        [Description("The offset of Galactus' mouth from his pivot point.")]
        public Vector3 GalactusMouthOffset { get; set; } = new Vector3(0f, 0f, -64f);
        #endregion

        #region Methods

        public override void Init()
        {
            base.Init();

            // Preload and pool most events to avoid frame drops.
            if (!string.IsNullOrEmpty(AbsorptionParticleFXPath))
            {
                // Pooling is skipped when no path is set; the activation check below also requires
                // a path.
                GameObjectPoolManager.Singleton.AddPool(AbsorptionParticleFXPath, 5, true);
            }
        }

        /// <summary>
        /// Resets the Hazard
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            // Reset internal workings to default values.
            _hasActivated = false;
            _absorptionDebrisFX = null;

            // Find galactus in level
            _galactus = Scene.GetGameObject2dByName("Galactus") as BasicAnimatedGameObject;
        }

        /// <summary>
        /// Frees the attached hazard while letting garbage collection take it, and the FX played unfortunately.
        /// </summary>
        public override void Uninit()
        {
            // The reference is dropped without stopping the effect.
            _absorptionDebrisFX = null;
            base.Uninit();
        }

        /// <summary>
        /// Since we need to use the idle animation, we need to manually check when the animation event fires.
        /// </summary>
        /// <param name="animator">The animator.</param>
        /// <param name="message">The animator message.</param>
        public override void AnimationCustomMessageReceived(Animator2d animator, AnimationCustomMessage message)
        {
            // Only Action messages are handled here; every other type goes to the base class.
            if (message.Type == CustomMessageTypes.Action)
            {
                // Spawn the FX object in a pool
                if (_fsm.IsInState((byte)State.Idle) &&
                    !_hasActivated &&
                    Active &&
                    _galactus != null &&
                    _absorptionDebrisFX == null &&
                    !string.IsNullOrEmpty(AbsorptionParticleFXPath))
                {
                    // Set first so that later Action events during the same idle pass do not spawn
                    // a second effect.
                    _hasActivated = true;
                    _absorptionDebrisFX = GameObjectPoolManager.Singleton.SpawnObject(
                        AbsorptionParticleFXPath,
                        Position,
                        false,
                        false,
                        true) as ParticleFX;

                    // Send to Galactus upon activation
                    _absorptionDebrisFX.SetTargetWorldPosition(_galactus.GetParallaxOffsetPosition() + GalactusMouthOffset);
                }
            }
            else
            {
                base.AnimationCustomMessageReceived(animator, message);
            }
        }

        /// <summary>
        /// Despawns the attached particle emitter when current particles emitting is complete.
        /// </summary>
        public override void Despawn()
        {
            // Emitters are stopped rather than the effect despawned, so particles already emitted
            // finish on their own.
            _absorptionDebrisFX?.StopEmitters();
            _absorptionDebrisFX = null;
            base.Despawn();
        }

        /// <summary>
        /// State Idle: (Re)Starts Idle animation. Can error out if no animation is set on Animator2D or ActorBase is not an Animator2D.
        /// Hazards should always Override this with their own Idle behavior.
        /// </summary>
        /// <param name="stateStep">Current StateStep.</param>
        /// <param name="deltaTime">Time since last frame.</param>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Exit:
                    // Leaving Idle ends emission and drops the reference. Activation stays set
                    // until Reset, so it fires once per reset.
                    _absorptionDebrisFX?.StopEmitters();
                    _absorptionDebrisFX = null;
                    break;
            }
        }
        #endregion
    }
}
