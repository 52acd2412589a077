// Stand-in for the game engine: how a pack is enabled.
using System;

namespace Paris.Engine.AssetPacks
{
    [Flags]
    public enum AssetPackEnableFlags
    {
        Default = 0,
        Force = 1,
        ForceAudio = 2
    }
}
