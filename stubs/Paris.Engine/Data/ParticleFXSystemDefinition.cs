// Stand-in for the game engine: particle fx system definition, as its read-writer (ParticleFXSystemDefinitionReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Data
{
    public class ParticleFXSystemDefinition
    {
        public float Delay { get; set; }

        public string Path { get; set; } = "";

        public float TimeLimit { get; set; }
    }
}
