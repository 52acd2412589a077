// Stand-in for the game engine: a cutscene action (set animation texture cutscene action), as its read-writer (Serializers.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Cutscenes
{
    public class SetAnimationTextureCutsceneAction : Paris.Engine.Cutscenes.CutsceneAction
    {
        public Paris.Engine.Graphics.Animations.AnimationTextureID TextureID { get; set; }
    }
}
