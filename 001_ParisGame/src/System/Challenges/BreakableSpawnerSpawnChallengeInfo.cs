namespace Paris.Game.System.Challenges
{
    /// <summary>
    /// A challenge known only from its data; it has no settings beyond the challenge's.
    /// </summary>
    public class BreakableSpawnerSpawnChallengeInfo : ChallengeInfo
    {    }
}
