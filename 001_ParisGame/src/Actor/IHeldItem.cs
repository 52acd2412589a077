/*
 * A game object with a body component that an owner can hold and then throw with given
 * acceleration, speed and maximum speed vectors.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Physic;

namespace Paris.Game.Actor
{
    public interface IHeldItem : IGameObject, IObjectWithBodyComponent
    {
        void HoldItem(GameObject2d owner);
        void ThrowItem(Vector3 acceleration, Vector3 speed, Vector3 maxSpeed);
    }
}
