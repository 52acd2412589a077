namespace Paris.Game.System.Challenges
{
    /// <summary>
    /// A challenge known only from its data: the section it is specific to.
    /// </summary>
    public class DroneDetectChallengeInfo : ChallengeInfo
    {
        #region Fields

        public string SpecificToSection { get; set; }

        #endregion
    }
}
