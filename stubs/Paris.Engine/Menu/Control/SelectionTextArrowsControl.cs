// Stand-in for the game engine: a menu control (selection text arrows control), as its read-writer (SelectionTextArrowsControlReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu.Control
{
    public class SelectionTextArrowsControl : Paris.Engine.Menu.Control.MenuTextControl
    {
        public Paris.Engine.Graphics.Animations.AnimationID ArrowLeftUpAnim { get; set; }

        public Vector2 ArrowLeftUpOffset { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID ArrowRightDownAnim { get; set; }

        public Vector2 ArrowRightDownOffset { get; set; }

        public string ArrowsAnimPath { get; set; } = "";

        public bool IsHorizontal { get; set; }
    }
}
