using Paris.Engine;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A piece of debris thrown onto the playfield from the background: it waits, hidden, before
    /// it falls, so that pieces thrown together land one after another.
    /// </summary>
    public class DebrisProjectile : ThrowableProjectile
    {
        public void WaitForActivation(GameObject2d owner, float delay)
        {
            Owner = owner;
            HoldUntilActivation(delay);
        }
    }
}
