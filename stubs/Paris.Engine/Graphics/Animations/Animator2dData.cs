// Stand-in for the game engine: an animation set (its animations, their frames, boxes, anchors and
// messages, and its palettes). The animation sets are content that is not here: Load answers a blank
// set (no animations, no palettes), and an animator whose set is missing holds one.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Paris.Engine.Graphics.Shaders;

namespace Paris.Engine.Graphics.Animations
{
    public class Animator2dData
    {
        public class HitBox
        {
            [Flags]
            public enum HitBoxType
            {
                None = 0,
                Body = 1,
                Shield = 2,
                FullGuard = 4,
                PerfectDodge = 8,
                InstantKO = 16,
                NonTargetable = 32,
                HittableByProjectilesOnly = 64
            }

            public string Name { get; set; } = "";

            public Rectangle Box { get; set; }

            public HitBoxType BoxType { get; set; }
        }

        public class AnchorPoint
        {
            public string Name { get; set; } = "";

            public Vector2 Position { get; set; }
        }

        public class Frame
        {
            /// <summary>The frame's place in its texture.</summary>
            public Vector2 Pos { get; set; }

            public Rectangle Rect { get; set; }

            public float Duration { get; set; }

            public List<AnimationMessage> Messages { get; set; } = new List<AnimationMessage>();

            public List<HitBox> AttackBoxes { get; set; } = new List<HitBox>();

            public List<HitBox> VulnerabilityBoxes { get; set; } = new List<HitBox>();

            public List<AnchorPoint> AnchorPoints { get; set; } = new List<AnchorPoint>();
        }

        public class Animation
        {
            public string Name { get; set; } = "";

            public bool Loop { get; set; }

            public List<Frame> Frames { get; set; } = new List<Frame>();

            public float Duration
            {
                get
                {
                    float duration = 0f;
                    foreach (Frame frame in Frames)
                        duration += frame.Duration;
                    return duration;
                }
            }
        }

        public Animator2dData()
        {
        }

        public Animator2dData(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public List<Animation> Animations { get; set; } = new List<Animation>();

        public Dictionary<string, int> AnimationIndexesByName { get; private set; } = new Dictionary<string, int>();

        public List<string> PaletteNames { get; set; } = new List<string>();

        public bool HasIndexedShader { get; set; }

        /// <summary>The set at a content path; the sets are not here, so it is blank.</summary>
        public static Animator2dData Load(string path)
        {
            return new Animator2dData(path);
        }

        /// <summary>Indexes the animations by name.</summary>
        public void Init()
        {
            AnimationIndexesByName.Clear();
            for (int i = 0; i < Animations.Count; i++)
                AnimationIndexesByName[Animations[i].Name] = i;
        }

        public int GetAnimationIndex(string name)
        {
            int index;
            return name != null && AnimationIndexesByName.TryGetValue(name, out index) ? index : -1;
        }

        /// <summary>Draws a frame of an animation: there is no graphics device, so nothing is drawn.</summary>
        public void Render(Vector2 position, int animationID, int frameID, int textureID, int paletteIndex, bool horizontalFlipped, bool verticalFlipped, float rotation, float depth, float scale, Color color, ShaderData shaderData = null, Texture2D sourceOverride = null)
        {
        }

        public void Render(Vector2 position, int animationID, int frameID, int textureID, int paletteIndex, bool horizontalFlipped, bool verticalFlipped, float rotation, float depth, Vector2 scale, Color color, ShaderData shaderData = null, Texture2D sourceOverride = null)
        {
        }
    }
}
