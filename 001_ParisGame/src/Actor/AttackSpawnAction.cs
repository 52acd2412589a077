/*
 * Places an enemy's spawn attack just outside the visible area and keeps it in the spawn sequence
 * until the enemy is fully on screen. Start works out the starting position with
 * GetOffscreenPosition, hands control to the enemy's spawn attack, and sets
 * SpawnActionIgnoreReplicatedPosition; Stop clears that flag again. GetOffscreenPosition gets its
 * bounds from GetScreenZone: the camera block trigger's zone in editor mode, or the current
 * camera's screen zone in game. The same position drives the editor preview in RenderEditor.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Context;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Scene;
using Paris.Engine.Utilities;
using Paris.Game.Triggers;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Attack")]
    public class AttackSpawnAction : SpawnAction
    {
        /// <summary>
        /// Chooses the branch of GetOffscreenPosition. NotSet leaves the position as it is and
        /// makes IsDone true on the first check.
        /// </summary>
        [Category("Specific")]
        public AttackStartPositionType AttackStartPosition { get; set; }

        /// <summary>
        /// Extra distance added beyond the edge: after half the frame width in the side case, and
        /// after the full frame height in the top case.
        /// </summary>
        [Category("Specific")]
        [ConditionalProperty("Paris.Game.Actor.AttackSpawnAction.StaticFromOutsideScreen", false, "AdditionalOffset")]
        public float AdditionalOffset { get; set; }

        [Category("Specific")]
        [ConditionalProperty("Paris.Game.Actor.AttackSpawnAction.StaticFromOutsideScreen", false, "AlignWithTarget")]
        public bool AlignWithTarget { get; set; }

        /// <summary>
        /// Used only by CustomPosition, where it is added to the enemy's current position.
        /// </summary>
        [Category("Specific")]
        [ConditionalProperty("Paris.Game.Actor.AttackSpawnAction.StaticIsCustomPosition", false, "Offset")]
        public Vector3 Offset { get; set; }

        /// <summary>
        /// The ConditionalProperty attributes above name these predicates. Each takes the edited
        /// object and returns false for anything that is not an AttackSpawnAction.
        /// </summary>
        public static bool StaticFromOutsideScreen(object o)
        {
            AttackSpawnAction a = o as AttackSpawnAction;
            if (a == null)
                return false;

            return a.AttackStartPosition != AttackStartPositionType.NotSet
                && a.AttackStartPosition != AttackStartPositionType.CustomPosition;
        }

        public static bool StaticIsCustomPosition(object o)
        {
            AttackSpawnAction a = o as AttackSpawnAction;
            if (a == null)
                return false;

            return a.AttackStartPosition == AttackStartPositionType.CustomPosition;
        }

        public override string UIDisplay
        {
            get
            {
                // NotSet matches no case, so the label is just the base phrase with a period.
                string spec = string.Empty;
                switch (AttackStartPosition)
                {
                    case AttackStartPositionType.OutsideScreenSide:
                        spec = AlignWithTarget ? " starting from outside the camblock, from the top and align to the target on Y" : " starting from outside the camblock, from the side";
                        break;
                    case AttackStartPositionType.OutsideScreenTop:
                        spec = AlignWithTarget ? " starting from outside the camblock, from the top and align to the target on X" : " starting from outside the camblock, from the top";
                        break;
                    case AttackStartPositionType.CustomPosition:
                        spec = " starting from outside the camblock, at a custom offset";
                        break;
                }

                return "Do \"SpawnSequenceAttack\"" + spec + ".";
            }
        }

        public override void Start(Enemy owner)
        {
            // UpdateTarget runs first so that owner.Target holds the current player before it is
            // used for alignment.
            if (AlignWithTarget)
            {
                owner.UpdateTarget();
                owner.Position = GetOffscreenPosition(owner, owner.Target);
            }
            else
                owner.Position = GetOffscreenPosition(owner, null);

            // The position is set before the attack sequence starts, so the attack begins from the
            // off-screen spot.
            owner.StartSpawnSequenceAttack(this);
            
            // Stays set until Stop clears it.
            owner.SpawnActionIgnoreReplicatedPosition = true;
        }

        public override void Stop(Enemy owner)
        {
            owner.SpawnActionIgnoreReplicatedPosition = false;
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            if (AttackStartPosition == AttackStartPositionType.NotSet)
                return true;

            // Completion is polled: the action ends only once the owner's full frame is inside the
            // screen.
            return player.Owner.IsFullyOnScreen;
        }

        /// <summary>
        /// Returns the current position unchanged when the type is NotSet or when no screen zone
        /// can be found. The target is only used when AlignWithTarget is set and the target is not
        /// null.
        /// </summary>
        public Vector3 GetOffscreenPosition(Enemy owner, Player target)
        {
            Vector3 result = owner.Position;
            if (AttackStartPosition == AttackStartPositionType.NotSet)
                return result;

            Rectangle? screenZone = GetScreenZone(owner);
            if (!screenZone.HasValue)
                return result;

            switch (AttackStartPosition)
            {
                case AttackStartPositionType.OutsideScreenSide:
                    Rectangle ownerRect = owner.GetFullFrameRect();
                    if(AlignWithTarget && target != null)
                    {
                        result = result.WithY(target.Position.Y);
                        ownerRect = ownerRect.WithY((int)result.Y);
                    }
                    
                    // An enemy facing right starts left of the zone, and one facing left starts to
                    // its right. For example, with Left 100, a frame 40 wide and AdditionalOffset
                    // 10, X is 100 − 20 − 10 = 70. With Right 420 it is 420 + 20 + 10 = 450.
                    result = result.WithX(owner.IsFacingRight
                        ? (float)screenZone.Value.Left - ownerRect.Width * 0.5f - AdditionalOffset
                        : (float)screenZone.Value.Right + ownerRect.Width * 0.5f + AdditionalOffset);

                    break;
                case AttackStartPositionType.OutsideScreenTop:
                    Rectangle ownerRect2 = owner.GetFullFrameRect();
                    if (AlignWithTarget && target != null)
                    {
                        result = result.WithX(target.Position.X);
                        ownerRect2 = ownerRect2.WithX((int)result.X);
                    }
                    
                    // Z is the zone's Top plus the full frame height plus AdditionalOffset. For
                    // example, Top 0, height 60 and offset 5 give 65.
                    result = result.WithZ((float)screenZone.Value.Top + ownerRect2.Height + AdditionalOffset);
                    break;

                case AttackStartPositionType.CustomPosition:
                    result = result.Offset(Offset);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Passes no target, so the preview never aligns. It draws the start frame as a red
        /// rectangle and a yellow line from the enemy to it, then returns the incoming position
        /// unchanged.
        /// </summary>
        public override Vector3 RenderEditor(Enemy owner, Vector3 currentPosition)
        {
            Vector3 outScreenOffset = GetOffscreenPosition(owner, null);
            Rectangle rect = owner.GetFullFrameRect().OffsetExt(outScreenOffset.To2D());
            Renderer.Singleton.DrawRectangle(rect, Color.Red, 0);
            Renderer.Singleton.DrawLine(owner.Position.To2D(), outScreenOffset.To2D(), Color.Yellow, 0);
            return currentPosition;
        }

        /// <summary>
        /// Returns null when editor mode has no camera block trigger or the game has no current
        /// camera. Callers then keep the enemy where it is.
        /// </summary>
        public static Rectangle? GetScreenZone(Enemy owner)
        {
            Rectangle? result = null;

            if (ContextManager.Singleton.EditorMode)
            {
                CameraBlockTrigger cb = owner.GetCamBlockTrigger();
                if (cb != null)
                    result = cb.Zone.OffsetExt(cb.Position);
            }
            else
            {
                GameCamera2d cam = owner.Scene.CurrentCamera;
                // The assertion reports a missing camera; the following check still guards the
                // call.
                Assert.Throw(cam != null, "No cam for reposition.");
                if (cam != null)
                    result = cam.GetScreenZone();
            }

            return result;
        }

        public enum AttackStartPositionType
        {
            NotSet,

            OutsideScreenSide,

            OutsideScreenTop,

            CustomPosition
        }

    }
}
