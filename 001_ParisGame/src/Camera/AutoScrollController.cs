using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;

namespace Paris.Game.Camera
{
    /// <summary>
    /// The controller of an auto-scrolling stage, known only from its data: its initial speed and
    /// its layers.
    /// </summary>
    public class AutoScrollController : GameObject2d
    {
        #region Fields

        public bool CanApplyPassiveSpeed { get; set; }
        public Vector3 InitialAcceleration { get; set; }
        public Vector3 InitialMaxSpeed { get; set; }
        public Vector3 InitialSpeed { get; set; }
        public SoundID RoomExitSound { get; set; } = new SoundID();
        public List<AutoScrollLayerInfo> LayerInfos { get; set; } = new List<AutoScrollLayerInfo>();

        #endregion
    }
}
