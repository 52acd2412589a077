/*
 * Holds the data of one arrangement of an auto-scrolling stage as settable properties with no
 * behaviour of its own. It groups four optional parts: a speed change (acceleration and max speed,
 * gated by SpeedChangeEnabled), a camera fade (colour and in, hold and out durations), a colour
 * flash (start and end colours, alpha, blend and total durations), and a list of layer changes.
 * PostWaitDuration is kept alongside these parts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;

namespace Paris.Game.Camera
{
    /// <summary>
    /// An arrangement of an auto-scrolling stage, known only from its data: its speed change,
    /// camera fade, colour flash and layer changes.
    /// </summary>
    public class AutoScrollArrangement : GameObject2d
    {
        #region Fields

        /// <summary>
        /// Acceleration and MaxSpeed are 2D here, while AutoScrollController's initial values are
        /// Vector3.
        /// </summary>
        public Vector2 Acceleration { get; set; }
        public Color CameraFadeColor { get; set; }
        public bool CameraFadeEnabled { get; set; }
        public float CameraFadeHoldDuration { get; set; }
        public float CameraFadeInDuration { get; set; }
        public float CameraFadeOutDuration { get; set; }
        public float ColorFlashAlpha { get; set; }
        public float ColorFlashColorBlendDuration { get; set; }
        public bool ColorFlashEnabled { get; set; }
        public Color ColorFlashEndColor { get; set; }
        public Color ColorFlashStartColor { get; set; }
        public float ColorFlashTotalDuration { get; set; }
        public Vector2 MaxSpeed { get; set; }
        public float PostWaitDuration { get; set; }
        public bool SpeedChangeEnabled { get; set; }
        /// <summary>
        /// LayerChanges starts as an empty list rather than null.
        /// </summary>
        public List<AutoScrollLayerChange> LayerChanges { get; set; } = new List<AutoScrollLayerChange>();

        #endregion
    }
}
