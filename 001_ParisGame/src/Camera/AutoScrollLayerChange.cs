using Microsoft.Xna.Framework;

namespace Paris.Game.Camera
{
    /// <summary>
    /// A change of an auto-scrolling layer, found by its name, as its data holds it.
    /// </summary>
    public class AutoScrollLayerChange
    {
        #region Fields

        public string Animation { get; set; }
        public bool AnimationForceImmediately { get; set; }
        public string Name { get; set; }
        public Vector2 Offset { get; set; }
        public bool OffsetChange { get; set; }
        public bool RepeatActive { get; set; }
        public Vector2 RepeatDirection { get; set; }
        public bool RepeatDirectionChange { get; set; }
        public string TransitionAnimation { get; set; }
        public bool Visible { get; set; }

        #endregion
    }
}
