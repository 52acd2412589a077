using Paris.Engine;
using Microsoft.Xna.Framework;
using Paris.Engine.Physic.Components;
using Microsoft.Xna.Framework.Input;
using Paris.Engine.Input;
using Paris.Game.Physic;
using Paris.Engine.Utilities;
using Paris.Engine.Serialization;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics;
using Paris.Game.Pickups;
using Paris.Game.Combat;
using Paris.Engine.Utilities.Xml;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Contract for actors that can fly; callers read whether flight is active and how far above
    /// the floor it holds.
    /// </summary>
    internal interface IFlying
    {
        bool IsFlying { get; }
        float FlightFloorOffset { get; }

    }
}
