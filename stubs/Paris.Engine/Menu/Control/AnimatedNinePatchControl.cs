// Stand-in for the game engine: a menu control: animated nine patch (only the fields its read-writer stores).
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class AnimatedNinePatchControl : MenuObject
    {
        public string AnimationSetPath { get; set; } = "";

        public Paris.Engine.Graphics.Animations.AnimationID AnimBottomCenter { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimBottomLeft { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimBottomRight { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimMidCenter { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimMiddleLeft { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimMidRight { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimTopCenter { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimTopLeft { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID AnimTopRight { get; set; }

        public uint MarginBottom { get; set; }

        public uint MarginLeft { get; set; }

        public uint MarginRight { get; set; }

        public uint MarginTop { get; set; }

        public Rectangle Size { get; set; }

        public bool StretchMiddle { get; set; }
    }
}
