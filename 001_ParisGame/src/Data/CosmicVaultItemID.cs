using Paris.Engine;

namespace Paris.Game.Data
{
    /// <summary>
    /// Names a cosmic vault item by its ID.
    /// </summary>
    public class CosmicVaultItemID : CollectionIDGuidIndexed
    {
    }
}
