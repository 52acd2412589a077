namespace Paris.Game.Actor
{
    /// <summary>
    /// A playable hero known only from its data: how long its passive lasts.
    /// </summary>
    public class Ironman : Player
    {
        #region Fields

        public float PassiveDuration { get; set; }

        #endregion
    }
}
