using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Effects;
using Paris.Engine.FSM;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Hazard of type BugTurretBlast
    /// Attack is a turret instakills if it hits the Ground without playing intro animation
    /// </summary>
    public class BugTurretBlast : Hazard
    {
        #region Properties

        /// <summary>
        /// FX to display on whole ground lane
        /// </summary>
        [GameObjectAttributes]
        [ActorPath(@"FX", typeof(FX))]
        [Category("Visual")]
        [Description("FX to display on whole ground lane.")]
        public string WarningGroundFX { get; set; }

        /// <summary>
        /// Anim name to play on FX when locked (before attack starts)
        /// </summary>
        [GameObjectAttributes]
        [Category("Visual")]
        [Description("Anim name to play on FX when locked (before attack starts)")]
        public string GroundFXLockedAnim { get; set; } = "Groundwidelocked";

        /// <summary>
        /// Duration of the search animation before the locked animation start to play.
        /// </summary>
        [GameObjectAttributes]
        [Category("Visual")]
        [Description("Duration of the search animation before the locked animation start to play.")]
        public float WarningSearchDuration { get; set; } = 0.5f;

        /// <summary>
        /// Whether to play locked animation anim on ground
        /// </summary>
        private bool _startedLockedAnimation = false;

        /// <summary>
        /// Replication lock
        /// </summary>
        private bool _replicateGroundFXLock = false;

        /// <summary>
        /// Active warning ground (that needs to be replicated to client) - also used to lock on player
        /// </summary>
        private FX _warningGroundFX;

        /// <summary>
        /// Plays when laser attack spawns
        /// </summary>
        [GameObjectAttributes]
        [Category("Sound")]
        [Description("Plays when laser attack spawns")]
        public SoundID AnticSound { get; set; } = new SoundID();

        public override bool ShouldUpdateNetwork
        {
            get
            {
                // Keeps sending while a ground lock is pending; WritePacket clears the flag once
                // it has been sent.
                return base.ShouldUpdateNetwork ||
                       _replicateGroundFXLock;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inits the turret.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (!GameContextManager.Singleton.EditorMode)
            {
                // Skipped in editor mode. Five warning FX are preloaded so spawning does not
                // allocate during play.
                GameObjectPoolManager.Singleton.AddPool(WarningGroundFX, 5, true);
            }
        }

        /// <summary>
        /// Resets the Bug turret
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _startedLockedAnimation = false;
            _replicateGroundFXLock = false;
        }

        /// <summary>
        /// Spawns the Ground indicator FX at the start of the warning state
        /// </summary>
        protected override bool TrySetupWarning()
        {
            if (Active && HasAuthority && UsePreemptiveWarning && Scene != null && Scene.CurrentCamera != null)
            {
                //Spawn Ground warning
                Vector3 spawnPosition = new Vector3(Scene.CurrentCamera.CenterPos.X, Position.Y, Position.Z) + WarningOffset.To3D();
                _warningGroundFX = GameObjectPoolManager.Singleton.SpawnObject(WarningGroundFX, spawnPosition) as FX;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Computes if the hazard is being displayed on screen.
        /// </summary>
        /// <returns>Boolean indicating whether the hazard is visible.</returns>
        public override bool ComputeAudibleOnScreen()
        {
            // The hazard is always visible (set by designers in the level editor), and not based just on the animator.
            return Visible;
        }

        /// <summary>
        /// Renders the HUD content.
        /// </summary>
        public override void RenderHUD()
        {
            // Intentionally left blank to cull unwanted behaviors.
        }

        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            // The flag is written before the base data; ReadPacket must read in this same order.
            packetWriter.Write(_replicateGroundFXLock);
            if (_replicateGroundFXLock)
            {
                NetworkHelper.WriteGORef(packetWriter, _warningGroundFX);
                // Cleared after one send, so the lock reaches clients only once.
                _replicateGroundFXLock = false;
            }
            base.WritePacket(packetWriter, forGameSync);
        }

        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            bool shouldRefreshCollision = false;
            bool hasGroundFXLock = packetReader.ReadBoolean();

            if (hasGroundFXLock)
            {
                // The reference may not resolve on the client, so the animation call is
                // null-guarded.
                _warningGroundFX = NetworkHelper.ReadGORef(packetReader) as FX;
                _warningGroundFX?.PlayAnimation(GroundFXLockedAnim);
            }
            // Base data is read after the lock fields, matching the write order.
            shouldRefreshCollision |= base.ReadPacket(packetReader, forGameSync);
            return shouldRefreshCollision;
        }

        /// <summary>
        /// Add sound when state is entered
        /// </summary>
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Entry:
                    AudioManagerBase.Singleton.PlaySound(AnticSound);
                    break;
            }
        }

        /// <summary>
        /// Custom warning state 
        /// </summary>
        /// <param name="stateStep"></param>
        /// <param name="deltaTime"></param>
        protected override void StateWarning(StateStep stateStep, float deltaTime)
        {
            base.StateWarning(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Entry:
                    _startedLockedAnimation = false;
                    break;

                case StateStep.Update:
                    // Switches the ground FX from search to locked once, after
                    // WarningSearchDuration seconds into the warning.
                    if (_localTimer >= WarningSearchDuration && !_startedLockedAnimation)
                    {
                        _startedLockedAnimation = true;
                        if (HasAuthority && _warningGroundFX != null)
                        {
                            _warningGroundFX.PlayAnimation(GroundFXLockedAnim);
                            // Flags the lock so the next packet tells clients to play the locked
                            // animation on the same FX.
                            _replicateGroundFXLock = true;
                        }
                    }
                    break;

                case StateStep.Exit:
                    // The ground warning is stopped and dropped when the warning ends, so a later
                    // warning spawns a fresh one.
                    _warningGroundFX?.Stop();
                    _warningGroundFX = null;
                    break;
            }
        }

        #endregion
    }
}
