// Stand-in for the game engine: one member of a cutscene's cast (the object an action acts on).
using Microsoft.Xna.Framework;
using System;

namespace Paris.Engine.Cutscenes
{
    public class CutsceneCast
    {
        public Guid Id { get; set; }

        public string Name { get; set; } = "";

        public float Alpha { get; set; }

        public bool HorizontalFlipped { get; set; }

        public Vector3 InitialPosition { get; set; }

        public bool IsVisible { get; set; }

        public Vector3 Position { get; set; }

        public bool StartVisible { get; set; }
    }
}
