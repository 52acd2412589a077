/*
 * Holds the settings of one auto-scrolling layer as plain settable properties with no logic of
 * their own. Priority starts as a fresh RenderPriorityID rather than null, while the string
 * members (Animation, AnimationSetPath, Name, TransitionAnimation) stay null until set.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Data;

namespace Paris.Game.Camera
{
    /// <summary>
    /// A layer of an auto-scrolling stage, as its data holds it.
    /// </summary>
    public class AutoScrollLayerInfo
    {
        #region Fields

        public string Animation { get; set; }
        public string AnimationSetPath { get; set; }
        public string Name { get; set; }
        public Vector2 Offset { get; set; }
        public Vector2 ParallaxFactor { get; set; }
        public RenderPriorityID Priority { get; set; } = new RenderPriorityID();
        public Vector2 RepeatDirection { get; set; }
        public bool RepeatEnabled { get; set; }
        public Vector2 RepeatSpacing { get; set; }
        public string TransitionAnimation { get; set; }
        public AutoScrollTransitionAxis TransitionAxis { get; set; }
        public bool Visible { get; set; }

        #endregion
    }
}
