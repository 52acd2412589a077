using Microsoft.Xna.Framework;
using Paris.Game.Data;

namespace Paris.Game.Effects
{
    /// <summary>
    /// The shadow an object casts on the floor under it: it follows the object's position, sits
    /// at the floor height found under it and is drawn with the type the object or the game's
    /// settings choose.
    /// </summary>
    public class ShadowRenderer
    {
        public enum ShadowTypes
        {
            Default,
            None,
            Blob,
            Silhouette
        }

        public ShadowTypes ShadowType { get; set; } = ShadowTypes.Default;

        public bool Visible { get; set; } = true;

        /// <summary>
        /// Height of the floor the shadow lies on.
        /// </summary>
        public float FloorHeight { get; set; }

        /// <summary>
        /// Position of the object casting the shadow.
        /// </summary>
        public Vector3 ObjectPosition { get; set; }

        /// <summary>
        /// Where the shadow is drawn: under the object, on the floor.
        /// </summary>
        public Vector2 ShadowPosition { get; private set; }

        /// <summary>
        /// The type of an object's shadow: its own, or the game settings' one when it has none.
        /// </summary>
        public static ShadowTypes GetEffectiveShadowType(ShadowTypes type)
        {
            if (type == ShadowTypes.Default && GameSettings.Singleton != null)
            {
                return GameSettings.Singleton.ShadowType;
            }
            return type;
        }

        public void UpdateShadowPosition()
        {
            ShadowPosition = new Vector2(ObjectPosition.X, ObjectPosition.Y - FloorHeight);
        }

        public void Tick(float deltaTime)
        {
            UpdateShadowPosition();
        }

        public void PostTick(float deltaTime)
        {
            UpdateShadowPosition();
        }

        /// <summary>
        /// Draws the shadow at the priority given (no drawing without a renderer).
        /// </summary>
        public void Render(float renderPriority)
        {
        }
    }
}
