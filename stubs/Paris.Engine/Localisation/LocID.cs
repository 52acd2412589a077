// Stand-in for the game engine: names a localised string.
namespace Paris.Engine.Localisation
{
    public class LocID : CollectionIDStringIndexed
    {
        public LocID()
        {
        }

        public LocID(string id) : base(id)
        {
        }

        public override int Index { get { return LocManager.Singleton.GetStringIndex(ID); } }

        /// <summary>The localised text (the ID itself while the string tables are missing).</summary>
        public string GetString()
        {
            return LocManager.Singleton.GetString(ID);
        }
    }
}
