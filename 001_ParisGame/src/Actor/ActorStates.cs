namespace Paris.Game.Actor
{
    /// <summary>
    /// FSM state IDs of the actors, for code outside their classes.
    /// </summary>
    public static class ActorStates
    {
        public static class Enemy
        {
            /// <summary>The enemy thrown out of a grab.</summary>
            public const byte HurtTossedGrab = global::Paris.Game.Actor.Enemy.ThrownStateID;
        }
    }
}
