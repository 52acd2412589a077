/*
 * Makes a projectile that draws and hit-tests as a beam stretched between an emitter point and the
 * projectile's own position. Throw records the emitter at the spawn point and moves the projectile
 * forward by the clamped start length. After that, RefreshBeam runs on each Tick and PostTick,
 * keeps the emitter-to-projectile distance within [BeamMinLength, BeamMaxLength], and passes both
 * endpoints to a BeamAnimator. ApplyBeamAnimation loads the start, mid and end animations, with
 * spacing and flip, into that animator's three sub-animators: the Active set on throw, the Death
 * set on entering the dead state. In editor mode the beam is laid out from facing or a preview
 * angle instead.
 */
using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Game.Attacks;
using Paris.Engine.Helper;
using Paris.Engine.Attributes;
using Paris.Engine.Graphics.Animations;
using BeamAxis = Paris.Engine.Graphics.Animations.BeamAnimator.Axis;

namespace Paris.Game.Actor
{
    public class BeamProjectile : Projectile
    {
        #region STATES
        #endregion


        #region MEMBERS


        #region SERIALIZED VALUES


        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Enable rotation on the beam rendering?")]
        public bool BeamEnableRotation { get; set; } = false;

        /// <summary>
        /// Far end of the beam. Throw sets it to the spawn position, and in editor mode RefreshBeam
        /// recomputes it on every call. At runtime it stays fixed while the projectile moves.
        /// </summary>
        public Vector3 BeamEmitterPosition { get; set; } = Vector3.Zero;
        /// <summary>
        /// BeamEmitterPosition pulled along the beam line so that its distance from Position is at
        /// least BeamMinLength and at most BeamMaxLength. The attack box and the beam animator read
        /// this value, not the raw emitter.
        /// </summary>
        public Vector3 BeamClampedEmitterPosition { get; protected set; } = Vector3.Zero;

        /// <summary>
        /// Clamped to [BeamMinLength, BeamMaxLength] before use in Throw and in the editor layout.
        /// The default of 64 already lies inside [8, 480] and is used unchanged.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Starting width of the beam.")]
        public int BeamStartLength { get; set; } = 64;

        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Minimum width of the beam.")]
        public int BeamMinLength { get; set; } = 8;

        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Maximum width of the beam.")]
        public int BeamMaxLength { get; set; } = 480;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("Axis of the unrotated sprite used to repeat the beam.")]
        public BeamAxis BeamRepeatAxis { get; set; } = BeamAxis.Horizontal;

        /// <summary>
        /// Read only by RefreshBeam in editor mode, and only when BeamEnableRotation is set.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("Rotation angle to preview in-editor.")]
        public float BeamEditorPreviewAngle { get; set; } = 0;


        /// <summary>
        /// The attack box reaches BeamThickness / 2 to each side of the beam line: the default 28
        /// gives 14 pixels on either side.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Thickness of the beam for hit tests.")]
        public int BeamThickness { get; set; } = 28;

        /// <summary>
        /// Padding added to both ends of the attack box along the beam's axis.
        /// </summary>
        [GameObjectAttributes]
        [Category("Behaviour")]
        [Description("Amount to inflate attackbox on x")]
        public int BeamInflateAttackBoxWidth = 8;


        #region ANIMATIONS
        /// <summary>
        /// Part of the Active set, which Throw applies and the editor preview applies on every
        /// render.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID ActiveStartAnim { get; set; } = new AnimationID();

        /// <summary>
        /// When the beam is not rotating and the projectile is horizontally flipped,
        /// ApplyBeamAnimation uses the inverse of this value.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public Boolean ActiveStartAnimHorizontalFlipped { get; set; } = false;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID ActiveMidAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID ActiveEndAnim { get; set; } = new AnimationID();


        /// <summary>
        /// Passed to the beam animator as StartSpacing whenever the start part is visible.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public int ActiveStartSpacing { get; set; } = 16;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public int ActiveMidSpacing { get; set; } = 16;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public int ActiveEndSpacing { get; set; } = 16;


        /// <summary>
        /// Part of the Death set, which ApplyBeamAnimation applies when the dead state is entered.
        /// </summary>
        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID DeathStartAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public Boolean DeathStartAnimHorizontalFlipped { get; set; } = false;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID DeathMidAnim { get; set; } = new AnimationID();

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public AnimationID DeathEndAnim { get; set; } = new AnimationID();


        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public int DeathStartSpacing { get; set; } = 16;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public int DeathMidSpacing { get; set; } = 16;

        [GameObjectAttributes]
        [Category("Animation")]
        [Description("")]
        public int DeathEndSpacing { get; set; } = 16;
        #endregion


        #endregion


        #region RUNTIME VALUES
        /// <summary>
        /// Draws the beam in place of the base Animator. It owns the start, mid and end
        /// sub-animators and receives the endpoints from RefreshBeam.
        /// </summary>
        private BeamAnimator _beamAnimator = new BeamAnimator();

        /// <summary>
        /// Running time recorded at the last editor render while selected; used to work out the
        /// editor tick delta.
        /// </summary>
        private float _editorTimer;
        #endregion


        #region BUFFERS
        #endregion
        #endregion


        #region PARAMETERS
        /// <summary>
        /// The setter passes the new set to the beam animator before storing it on the base, so
        /// both always resolve animations from the same set.
        /// </summary>
        public override string AnimationSet
        {
            get => base.AnimationSet;
            set
            {
                _beamAnimator.SetAnimationPaths(value);
                base.AnimationSet = value;
            }
        }
        #endregion


        #region COMPUTED PARAMETERS
        #endregion


        #region ABSTRACTED PARAMETERS
        #endregion


        #region IMPLEMENTED INTERFACE
        /// <summary>
        /// Binds every AnimationID of both the Active and Death sets to the base Animator as its
        /// source. It then gives the beam animator its paths and initialises it.
        /// </summary>
        public override void Init()
        {
            base.Init();

            ActiveStartAnim.Source = Animator;
            ActiveMidAnim.Source = Animator;
            ActiveEndAnim.Source = Animator;

            DeathStartAnim.Source = Animator;
            DeathMidAnim.Source = Animator;
            DeathEndAnim.Source = Animator;

            _beamAnimator.SetAnimationPaths(AnimationSet);
            _beamAnimator.Init();
        }

        /// <summary>
        /// Tears down in the reverse order of Init: the beam animator first, then the base.
        /// </summary>
        public override void Uninit()
        {
            _beamAnimator.Uninit();

            base.Uninit();
        }

        /// <summary>
        /// NoRotation is set before _beamAnimator.Reset so the reset sees the current rotation
        /// setting. RefreshBeam then places the endpoints for the reset position.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _beamAnimator.NoRotation = !BeamEnableRotation;
            _beamAnimator.Reset();
            RefreshBeam();
        }

        /// <summary>
        /// Pads the beam's attack box by 32 on each side. With rotation enabled the box is Empty,
        /// so the base zone is used.
        /// </summary>
        public override Rectangle GetVisibilityZone()
        {
            Rectangle attackBox = GetAttackBox(0, true);
            if (attackBox != Rectangle.Empty)
            {
                return attackBox.InflateExt(32, 32);
            }
            return base.GetVisibilityZone();
        }

        /// <summary>
        /// Hides the base Animator while base.Render runs, so only the beam sprites are drawn. Its
        /// original visibility is restored at the end and also decides whether the beam is drawn at
        /// all.
        /// </summary>
        public override void Render()
        {
            bool bAnimatorVisible = Animator.Visible;
            Animator.Visible = false;

            // In the editor, the Active set and the layout are reapplied on every render, so
            // property edits show at once without a Throw.
            if (ContextManager.Singleton.EditorMode == true)
            {
                Animator.Visible = false;
                ApplyBeamAnimation(ActiveStartAnim, ActiveStartAnimHorizontalFlipped, ActiveStartSpacing, ActiveMidAnim, ActiveMidSpacing, ActiveEndAnim, ActiveEndSpacing);
                RefreshBeam();

                // _editorTimer advances only while the object is selected. The first delta after
                // selecting therefore covers all the time since the last selected render.
                if (Selected)
                {
                    float time = _editorTimer;
                    _editorTimer = DateHelper.GetRunningTime();
                    float deltaTime = _editorTimer - time;

                    _beamAnimator.Tick(deltaTime);
                }
            }


            if (bAnimatorVisible)
            {
                _beamAnimator.Render();
            }




            // Runs with Animator hidden, so the base sprite is not drawn on top of the beam.
            base.Render();
            Animator.Visible = bAnimatorVisible;
        }
        /// <summary>
        /// The endpoints are refreshed before the beam animator ticks, so the animator advances
        /// with this frame's positions.
        /// </summary>
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            RefreshBeam();

            _beamAnimator.Tick(deltaTime);
        }
        /// <summary>
        /// Refreshes again after the post-tick step, so the endpoints follow any position change
        /// made after Tick.
        /// </summary>
        public override void PostTick(float deltaTime)
        {
            base.PostTick(deltaTime);
            RefreshBeam();
        }

        /// <summary>
        /// Uses the attack box without padding when there is one; otherwise falls back to the base
        /// zone.
        /// </summary>
        public override Rectangle GetSelectionZone()
        {
            Rectangle attackBox = GetAttackBox(0, true);
            if (attackBox != Rectangle.Empty)
            {
                return attackBox;
            }
            return base.GetSelectionZone();
        }

        /// <summary>
        /// Matches GetAttackBox: rotating beams report no hit box, and non-rotating beams report
        /// exactly one.
        /// </summary>
        public override int GetAttackBoxCount()
        {
            if (BeamEnableRotation == true)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Both index and global are ignored. The box is always built in the coordinates of
        /// Position and the clamped emitter.
        /// </summary>
        public override Rectangle GetAttackBox(int index, bool global = true)
        {
            if (BeamEnableRotation == true)
            {
                return Rectangle.Empty;
            }

            switch (BeamRepeatAxis)
            {
                // Example: Position.X 300, emitter X 100, Animator Y 200, thickness 28. The
                // padding is set to 16 here, so left = 84 and right = 316, giving the rectangle
                // (84, 186, 232, 28).
                case BeamAxis.Horizontal:
                    BeamInflateAttackBoxWidth = 16;
                    int left = (int)Math.Min(Position.X, BeamClampedEmitterPosition.X) - BeamInflateAttackBoxWidth;
                    int right = (int)Math.Max(Position.X, BeamClampedEmitterPosition.X) + BeamInflateAttackBoxWidth;
                    return new Rectangle(
                            left,
                            (int)Animator.Position2D.Y - BeamThickness / 2,
                            right - left,
                            BeamThickness
                            );
                // The vertical span runs from Animator.Position2D.Y to the emitter Y and is padded
                // by BeamInflateAttackBoxWidth. The width is centred on Position.X.
                case BeamAxis.Vertical:
                    int top = (int)Math.Min(Animator.Position2D.Y, BeamClampedEmitterPosition.Y) - BeamInflateAttackBoxWidth;
                    int bottom = (int)Math.Max(Animator.Position2D.Y, BeamClampedEmitterPosition.Y) + BeamInflateAttackBoxWidth;
                    return new Rectangle(
                            (int)Position.X - BeamThickness / 2,
                            top,
                            BeamThickness,
                            bottom - top
                            );
                // Any other axis value gives no hit box.
                default:
                    break;
            }
            return Rectangle.Empty;
        }
        #endregion


        #region EVENT HANDLING
        #endregion


        #region IMPLEMENTATION

        #region AnimationState Modifiers
        /// <summary>
        /// Handles start, mid and end the same way. An empty ID hides that part. Otherwise the part
        /// is made visible and its animation is switched only if it was hidden or playing a
        /// different ID. A single Replay at the end restarts the parts together.
        /// </summary>
        public void ApplyBeamAnimation(
            AnimationID startAnimID, Boolean startAnimHorizontalFlipped, int startSpacing,
            AnimationID midAnimID, int midSpacing,
            AnimationID endAnimID, int endSpacing)
        {
            bool needsReplay = false;

            if (startAnimID.IsEmpty)
            {
                _beamAnimator.StartAnimator.Visible = false;
            }
            else if (_beamAnimator.StartAnimator.Visible == false || _beamAnimator.StartAnimator.CurrentAnimationID != startAnimID.GetAnimID())
            {
                _beamAnimator.StartAnimator.Visible = true;
                _beamAnimator.StartAnimator.CurrentAnimationID = startAnimID.GetAnimID();
                needsReplay = true;
            }
            if (_beamAnimator.StartAnimator.Visible == true)
            {
                // Force the horizontal flip
                // Otherwise, this would not look like it's "growing" in the correct direction 
                // for beams moving in the the negative X direction
                _beamAnimator.StartAnimator.HorizontalFlipped = !BeamEnableRotation && HorizontalFlipped ? !startAnimHorizontalFlipped : startAnimHorizontalFlipped;

                _beamAnimator.StartSpacing = startSpacing;
            }

            if (midAnimID.IsEmpty)
            {
                _beamAnimator.MidAnimator.Visible = false;
            }
            else if (_beamAnimator.MidAnimator.Visible == false || _beamAnimator.MidAnimator.CurrentAnimationID != midAnimID.GetAnimID())
            {
                _beamAnimator.MidAnimator.Visible = true;
                _beamAnimator.MidAnimator.CurrentAnimationID = midAnimID.GetAnimID();
                needsReplay = true;
            }
            if (_beamAnimator.MidAnimator.Visible == true)
            {
                // Force the horizontal flip
                // Otherwise, this would not look like it's "growing" in the correct direction 
                // for beams moving in the the negative X direction
                _beamAnimator.MidAnimator.HorizontalFlipped = !BeamEnableRotation && HorizontalFlipped ? true : false;

                _beamAnimator.MidSpacing = midSpacing;
            }

            if (endAnimID.IsEmpty)
            {
                _beamAnimator.EndAnimator.Visible = false;
            }
            else if (_beamAnimator.EndAnimator.Visible == false || _beamAnimator.EndAnimator.CurrentAnimationID != endAnimID.GetAnimID())
            {
                _beamAnimator.EndAnimator.Visible = true;
                _beamAnimator.EndAnimator.CurrentAnimationID = endAnimID.GetAnimID();
                needsReplay = true;
            }
            if (_beamAnimator.EndAnimator.Visible == true)
            {
                // Force the horizontal flip
                // Otherwise, this would not look like it's "growing" in the correct direction 
                // for beams moving in the the negative X direction
                _beamAnimator.EndAnimator.HorizontalFlipped = !BeamEnableRotation && HorizontalFlipped ? true : false;

                _beamAnimator.EndSpacing = endSpacing;
            }

            // Replays only if some animation ID or visibility changed. Repeated calls with the
            // same set, such as the per-frame editor call, therefore do not restart the
            // animations.
            if (needsReplay == true)
            {
                _beamAnimator.Replay();
            }
        }
        #endregion


        /// <summary>
        /// Editor mode builds the beam from facing or the preview angle. Runtime clamps the emitter
        /// that Throw recorded. The two modes assign the animator endpoints in opposite order: in
        /// the editor the start is Position, at runtime the start is the clamped emitter.
        /// </summary>
        public void RefreshBeam()
        {
            Vector3 idealDirection;
            if (ContextManager.Singleton.EditorMode)
            {
                if (BeamEnableRotation == true)
                {
                    idealDirection = ParisMath.Vector3FromAngle(BeamEditorPreviewAngle);
                }
                else
                {
                    idealDirection = Vector3.UnitX.InvertFacing(IsFacingRight);
                }

                // Example: Position (100, 50, 0), facing right, BeamStartLength 64. The emitter
                // and clamped emitter are both (164, 50, 0).
                BeamEmitterPosition = Position + ParisMath.Clamp(BeamStartLength, BeamMinLength, BeamMaxLength) * idealDirection;
                BeamClampedEmitterPosition = BeamEmitterPosition;

                _beamAnimator.StartPosition = Position.To2D();
                _beamAnimator.EndPosition = BeamClampedEmitterPosition.To2D();
                return;
            }
            else
            {
                // diff points from the emitter to the projectile. Example: projectile X 600,
                // emitter X 0, length 600 > 480, so the clamped emitter is placed at 600 − 480 =
                // 120.
                Vector3 diff = Position - BeamEmitterPosition;
                float currentLength = diff.Length();

                if (currentLength > BeamMaxLength)
                {
                    currentLength = BeamMaxLength;
                    BeamClampedEmitterPosition = Position - diff.NormalizedOrZero() * currentLength;
                }
                else if (currentLength < BeamMinLength)
                {
                    currentLength = BeamMinLength;
                    BeamClampedEmitterPosition = Position - diff.NormalizedOrZero() * currentLength;
                }
                else
                {
                    BeamClampedEmitterPosition = BeamEmitterPosition;
                }
            }

            // The beam is drawn from the clamped emitter to the projectile's current position.
            _beamAnimator.StartPosition = BeamClampedEmitterPosition.To2D();
            _beamAnimator.EndPosition = Position.To2D();
        }

        /// <summary>
        /// base.Throw runs first so that Position and ThrowDirection are set. The emitter is then
        /// fixed at the spawn point, and the projectile jumps ahead along ThrowDirection by the
        /// clamped start length, so the beam starts at full start length.
        /// </summary>
        public override void Throw(GameObject2d owner, ProjectileAttackStats attack, Vector3 throwDir, Vector3 acceleration, Vector3 speed, Vector3 maxSpeed, GameObject2d[] objectsToIgnore = null, Boolean playSpawnSound = true)
        {
            base.Throw(owner, attack, throwDir, acceleration, speed, maxSpeed, objectsToIgnore, playSpawnSound);

            BeamEmitterPosition = Position;
            TeleportTo(Position + ParisMath.Clamp(BeamStartLength, BeamMinLength, BeamMaxLength) * ThrowDirection);

            ApplyBeamAnimation(ActiveStartAnim, ActiveStartAnimHorizontalFlipped, ActiveStartSpacing, ActiveMidAnim, ActiveMidSpacing, ActiveEndAnim, ActiveEndSpacing);
            RefreshBeam();
        }

        /// <summary>
        /// With rotation enabled, both flips are cleared. Otherwise the projectile flips
        /// horizontally for negative X, and flips vertically for Z &gt; 0 in 3D scenes or Y &lt; 0
        /// otherwise, each only if the matching CanFlip flag allows it.
        /// </summary>
        protected override void ApplyThrowDirection(Vector3 dir)
        {
            base.ApplyThrowDirection(dir);

            // Handle flip rendering (some sprites will likely not flip on one or another axis)
            if (BeamEnableRotation)
            {
                HorizontalFlipped = false;
                VerticalFlipped = false;
            }
            else
            {
                if (CanFlipHorizontal) { HorizontalFlipped = dir.X < 0; }
                if (CanFlipVertical) { VerticalFlipped = Scene.Is3D == true ? dir.Z > 0 : dir.Y < 0; }
            }
        }
        #endregion


        #region STATE_MACHINE
        /// <summary>
        /// On Enter, only the Active animation IDs are written. Visibility, spacing, flip and
        /// replay are left as they are.
        /// </summary>
        public override void StateIdle(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    _beamAnimator.StartAnimator.CurrentAnimationID = ActiveStartAnim.GetAnimID();
                    _beamAnimator.MidAnimator.CurrentAnimationID = ActiveMidAnim.GetAnimID();
                    _beamAnimator.EndAnimator.CurrentAnimationID = ActiveEndAnim.GetAnimID();
                    break;
                case StateStep.Execute:
                    break;
                case StateStep.Exit:
                    break;
                case StateStep.LogicUpdate:
                    break;
                case StateStep.Restart:
                    break;
            }

            base.StateIdle(stateStep, deltaTime);
        }

        /// <summary>
        /// On Enter, switches to the Death set; any ID change triggers a replay. The endpoints are
        /// then refreshed.
        /// </summary>
        public override void StateDead(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Enter:
                    ApplyBeamAnimation(DeathStartAnim, DeathStartAnimHorizontalFlipped, DeathStartSpacing, DeathMidAnim, DeathMidSpacing, DeathEndAnim, DeathEndSpacing);

                    RefreshBeam();
                    break;
                case StateStep.Execute:
                    break;
                case StateStep.Exit:
                    break;
                case StateStep.LogicUpdate:
                    break;
                case StateStep.Restart:
                    break;
            }

            base.StateDead(stateStep, deltaTime);
        }


        #endregion
    }
}
