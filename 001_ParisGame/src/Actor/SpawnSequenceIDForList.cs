namespace Paris.Game.Actor
{
    /// <summary>
    /// One entry of an enemy's list of spawn sequences.
    /// </summary>
    public class SpawnSequenceIDForList
    {
        public SpawnSequenceID Sequence { get; set; } = new SpawnSequenceID();
    }
}
