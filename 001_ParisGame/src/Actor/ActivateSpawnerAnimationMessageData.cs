namespace Paris.Game.Actor
{
    /// <summary>
    /// The data of the animation message that makes a spawner bring out its actor: the anchor
    /// point of the animation the actor appears at.
    /// </summary>
    public class ActivateSpawnerAnimationMessageData
    {
        public string Anchor { get; set; }
    }
}
