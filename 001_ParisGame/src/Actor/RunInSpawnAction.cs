/*
 * Brings a spawned enemy into view. Start places it outside the camera's visible zone, on the side
 * it faces or above or below for fly-in, starts an animation and the owner's run-in or fly-in
 * behavior, and for ground entry sets a seek destination RunInDistance inside the screen edge.
 * IsDone waits for the owner's IsDoneRunIn flag. In editor mode the start position comes from the
 * owner's camera block trigger zone, and RenderEditor draws the start frame and path. Read and
 * Write cover only ForceWalkSpeed, IsWalk, AnimOverride, OffscreenDistance and RunInDistance, in
 * that order.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Game.Triggers;
using System;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Run or Walk In")]
    public class RunInSpawnAction : SpawnAction
    {
        [Category("Specific")]
        [Description("The distance from the edge of the screen the enemy will run inside the screen.")]
        public float RunInDistance { get; set; } = 160f;

        [Category("Specific")]
        [Description("Use walk anim and speed.")]
        public bool IsWalk { get; set; }

        [Category("Specific")]
        [Description("Fly in and use the flying animation.")]
        public bool IsFlyIn { get; set; }

        [Category("Specific")]
        [Description("Fly in and use the flying animation.")]
        public bool IsLanding { get; set; }

        [Category("Specific")]
        [Description("Not working yet, should only be TRUE")]
        public bool FlyInFromTop { get; set; } = true;

        [Category("Specific")]
        [Description("Use walk speed when running or using anim override? Default is run speed.")]
        public bool ForceWalkSpeed { get; set; }

        [Category("Specific")]
        [Description("Starting offset offscreen (distance from screen edge & pivot). 0 means using frame rect to position just outside view.")]
        public float OffscreenDistance { get; set; }

        [Category("Specific")]
        public float GravityAcceleration { get; set; } = 800;

        [Category("Specific")]
        public float GravityMaxSpeed { get; set; } = -1800;

        [Category("Specific")]
        [Description("Default is run anim.")]
        public string AnimOverride { get; set; } = "";

        /// <summary>
        /// The Walk or Run label follows IsWalk alone, while the speed label also counts
        /// ForceWalkSpeed.
        /// </summary>
        public override string UIDisplay => string.Format("{0} In from {1}px off screen and move {2}px on screen using {3} speed", 
            IsWalk ? "Walk" : "Run", OffscreenDistance, RunInDistance, (IsWalk || ForceWalkSpeed) ? "walk" : "run") + (string.IsNullOrEmpty(AnimOverride) ? "" : " using animation " + AnimOverride);

        public override void Start(Enemy owner)
        {
            Vector3? offscreenPos = GetOffscreenPosition(owner);

            if (IsFlyIn && offscreenPos.HasValue)
            {
                // Fly-in keeps X and Y and puts the absolute off-screen Y into Z, so the enemy
                // starts raised. Example: zone height 270 and frame height 60 from the top give Y
                // = -330, so Z = 330.
                owner.Position = Paris.Engine.Helper.ParisMath.WithZ(owner.Position, Math.Abs(offscreenPos.Value.Y));
            }
            else if (offscreenPos.HasValue)
            {
                owner.Position = offscreenPos.Value;
            }

            // AnimOverride wins over the default animations; if the animator has no animation by
            // that name, none is started here.
            if (string.IsNullOrEmpty(AnimOverride))
            {
                if (IsFlyIn)
                {
                    owner.StartFlyingAnimation();
                }
                else if (IsWalk)
                {
                    owner.StartWalking();
                }
                else
                {
                    owner.StartRunning();
                }
            }
            else if (owner.Animator.HasAnimationByName(AnimOverride))
            {
                owner.Animator.Play(AnimOverride, false, 1, "");
            }

            if (IsFlyIn)
            {
                owner.DoSpawnSequenceFlyIn(IsLanding, GravityMaxSpeed, GravityAcceleration);
            }
            else
            {
                // Walk speed is used when either IsWalk or ForceWalkSpeed is set.
                owner.DoSpawnSequenceRunIn(IsWalk || ForceWalkSpeed);
            }

            GameCamera2d cam = owner.Scene.CurrentCamera;
            Engine.Utilities.Assert.Throw(cam != null, "No cam for Start.");
            // The destination is set only when a camera exists.
            if (cam != null)
            {
                Rectangle camZone = cam.GetScreenZone();
                // Only ground entry gets a destination. Example: zone Left 0, Right 480, distance
                // 160 gives X 160 when facing right and X 320 when facing left; Y is kept.
                if (!IsFlyIn)
                {
                    float dist = RunInDistance;
                    owner.SetSeekDestination(
                        owner.Position.WithX(
                            owner.IsFacingRight ? camZone.Left + dist : camZone.Right - dist).ToVector2(), false);
                }
            }
        }

        private Vector3? GetOffscreenPosition(Enemy owner)
        {
            Rectangle? camZone = null;
            // The editor takes the camera block trigger's zone, offset by the trigger's position;
            // the game uses the live camera's screen zone.
            if (Engine.Context.ContextManager.Singleton.EditorMode)
            {
                CameraBlockTrigger trigger = owner.GetCamBlockTrigger();
                if (trigger != null) camZone = Engine.Helper.ParisMath.OffsetExt(trigger.Zone, trigger.Position);
            }
            else
            {
                GameCamera2d cam = owner.Scene.CurrentCamera;
                Engine.Utilities.Assert.Throw(cam != null, "No cam for reposition.");
                if (cam != null) camZone = cam.GetScreenZone();
            }

            if (camZone.HasValue)
            {
                if (IsFlyIn)
                {
                    if (OffscreenDistance > 0f)
                    {
                        // With an explicit distance, Y is measured from the zone's top or bottom
                        // edge.
                        return owner.Position.WithY(FlyInFromTop ? camZone.Value.Top - OffscreenDistance : camZone.Value.Bottom + OffscreenDistance);
                    }

                    Rectangle frameRect = owner.GetFullFrameRect();
                    // Without a distance, Y comes from the zone height plus the frame height, not
                    // from the zone's Top. Example: height 270, frame 60 from the top gives Y =
                    // -330.
                    return owner.Position.WithY(FlyInFromTop ? -camZone.Value.Height - frameRect.Height : camZone.Value.Height + frameRect.Height);
                }

                if (OffscreenDistance > 0f)
                {
                    // Facing right starts left of the zone and facing left starts right of it, so
                    // the enemy moves toward the middle.
                    return owner.Position.WithX(owner.IsFacingRight ? camZone.Value.Left - OffscreenDistance : camZone.Value.Right + OffscreenDistance);
                }

                Rectangle zone = owner.GetFullFrameRect();
                // The frame rect's edge is subtracted so the sprite clears the zone edge. Example:
                // zone Left 100, frame Right 24, facing right, gives X 76.
                return owner.Position.WithX(owner.IsFacingRight ? camZone.Value.Left - zone.Right : camZone.Value.Right - zone.Left);
            }
            // Null when there is no trigger in the editor or no camera; Start then leaves the
            // position unchanged.
            return null;
        }

        public override void Stop(Enemy owner)
        {
            owner.SetSeekDestination(null, false);
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return player.Owner.IsDoneRunIn;
        }

        public override void Read(BinaryReader reader)
        {
            ForceWalkSpeed = reader.ReadBoolean();
            IsWalk = reader.ReadBoolean();
            AnimOverride = reader.ReadString();
            OffscreenDistance = reader.ReadSingle();
            RunInDistance = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(ForceWalkSpeed);
            writer.Write(IsWalk);
            writer.Write(AnimOverride);
            writer.Write(OffscreenDistance);
            writer.Write(RunInDistance);
        }

        public override Vector3 RenderEditor(Enemy owner, Vector3 currentPosition)
        {
            // Without an owner or scene the base drawing is used.
            if (owner == null || owner.Scene == null)
            {
                return base.RenderEditor(owner, currentPosition);
            }

            Vector3? pos = GetOffscreenPosition(owner);

            if (pos.HasValue)
            {
                Vector2 tpos = pos.Value.To2D();
                // The frame rect is moved to the computed start so the editor shows where the
                // sprite appears.
                Rectangle offsetRect = owner.GetFullFrameRect().OffsetExt(tpos);
                Renderer.Singleton.DrawRectangle(offsetRect, Color.LightYellow, 0f, false);

                if (IsFlyIn && FlyInFromTop)
                {
                    Renderer.Singleton.DrawLine(tpos, owner.Position.To2D(), Color.Yellow);
                    Renderer.Singleton.DrawRectangle(owner.GetFullFrameRect(), Color.LightYellow, 0f, false);
                }
                else if (IsFlyIn)
                {
                    // Bottom fly-in draws a line RunInDistance upward from the start.
                    Renderer.Singleton.DrawLine(tpos, tpos - Vector2.UnitY * RunInDistance, Color.Yellow);
                    Renderer.Singleton.DrawRectangle(owner.GetFullFrameRect(), Color.LightYellow, 0f, false);
                }
                else
                {
                    // Ground entry draws the run-in path and the end frame, shifted by
                    // RunInDistance times owner.HorizontalValue.
                    Renderer.Singleton.DrawLine(tpos, tpos + Vector2.UnitX * RunInDistance * owner.HorizontalValue, Color.Yellow);
                    Renderer.Singleton.DrawRectangle(offsetRect.OffsetExt(Vector2.UnitX * RunInDistance * owner.HorizontalValue), Color.LightYellow, 0f, false);
                }
            }
            // The given position is returned unchanged.
            return currentPosition;
        }
    }
}
