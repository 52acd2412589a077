// Stand-in for the game engine: an ID that names an entry of a collection by a string.
namespace Paris.Engine
{
    public class CollectionIDString : CollectionID<string>
    {
        public CollectionIDString()
        {
            ID = "";
        }

        public CollectionIDString(string id)
        {
            ID = id;
        }

        public bool IsEmpty { get { return string.IsNullOrEmpty(ID); } }
    }
}
