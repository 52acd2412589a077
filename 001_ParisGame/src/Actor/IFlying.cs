/*
 * Internal contract for actors that can fly, reporting whether they are flying now and their
 * flight floor offset.
 */
using Paris.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Paris.Engine.Input;
using Paris.Engine.Utilities;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    internal interface IFlying
    {
        bool IsFlying { get; }
        float FlightFloorOffset { get; }

    }
}
