namespace Paris.Game.Actor
{
    /// <summary>
    /// Skiff Egg, spawns the Dropper Pilot underneath the Skiff.
    /// </summary>
    public class EnemySkiffEgg : EnemySpawner
    {
        /// <summary>
        /// Overriden to not do anything as we don't want any idle movement
        /// while waiting for the Dropper Pilot.
        /// </summary>
        protected override void StartIdleMovement()
        {
            // Intentionally didn't call base
        }
    }
}
