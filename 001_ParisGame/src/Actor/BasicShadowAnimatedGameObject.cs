/*
 * Keeps a ShadowRenderer under the object. Reset and each Tick copy the position and floor height
 * into it, Tick then advances it, and RenderShadow draws it only when both ShadowEnabled and the
 * renderer's Visible are true. The floor height comes from the override, or else from the active
 * playfield at the object's position.
 */
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine.Attributes;
using Paris.Engine.GameObject;
using Paris.Engine.Helper;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Scene;
using Paris.Game.Effects;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A plain animated scene object that casts a shadow on the floor under it.
    /// </summary>
    public class BasicShadowAnimatedGameObject : BasicAnimatedGameObject
    {
        protected const string CATEGORY_SHADOW = "Shadow";

        [GameObjectAttributes]
        [Category(CATEGORY_SHADOW)]
        public bool ShadowEnabled { get; set; } = true;

        [GameObjectAttributes]
        [Category(CATEGORY_SHADOW)]
        [Description("Floor height the shadow lies on; 0 takes the playfield's height under the object.")]
        public float ShadowFloorHeightOverride { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SHADOW)]
        public Rectangle ShadowDetectionZone { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SHADOW)]
        public AnimationID BlobAnimation { get; set; } = new AnimationID();

        /// <summary>
        /// Created once with the object and reused across resets; only its settings are refreshed.
        /// </summary>
        protected ShadowRenderer _shadow = new ShadowRenderer();

        public override void Reset()
        {
            base.Reset();

            // Visible is set from ShadowEnabled only at Reset, while RenderShadow checks
            // ShadowEnabled again on every draw.
            _shadow.Visible = ShadowEnabled;
            UpdateShadow();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            UpdateShadow();
            _shadow.Tick(deltaTime);
        }

        private void UpdateShadow()
        {
            _shadow.ObjectPosition = Position;
            // Exactly 0 means no override, so a floor at height 0 cannot be forced. With no active
            // scene or playfield, FloorHeight keeps its previous value.
            if (ShadowFloorHeightOverride != 0f)
                _shadow.FloorHeight = ShadowFloorHeightOverride;
            else if (Scene2d.Active != null && Scene2d.Active.Playfield != null)
                _shadow.FloorHeight = Scene2d.Active.Playfield.GetHeightAtPos(Position.ToVector2()).Height;
        }

        public override void RenderShadow()
        {
            if (ShadowEnabled && _shadow.Visible)
            {
                // Drawn at the object's flat render priority, so the shadow sorts with the object
                // on the floor plane.
                _shadow.Render(GetRenderFlatPriority());
            }
        }
    }
}
