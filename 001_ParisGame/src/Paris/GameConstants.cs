namespace Paris
{
	/// <summary>
	/// Allows constants to be used within your project.
	/// </summary>
	public class GameConstants
	{
		public GameConstants()
		{

		}

		/// <summary>
		/// Consts compile into callers; rebuild dependent assemblies after changing these.
		/// </summary>
		public const string PROJECT_NAME = "Game";
		public const string COMPANY_NAME = "Bright Harbor Studio";
	}
}
