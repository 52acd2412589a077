// Stand-in for the game engine: one particle system of a particle effect (only the fields its read-writer stores).
namespace Paris.Engine.Data
{
    public class ParticleFXSystemDefinition
    {
        public float Delay { get; set; }

        public string Path { get; set; } = "";

        public float TimeLimit { get; set; }
    }
}
