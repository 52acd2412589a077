// Stand-in for the game engine: an ID that names an entry of a collection by a string.
namespace Paris.Engine
{
    public class CollectionIDString
    {
        public CollectionIDString()
        {
        }

        public CollectionIDString(string id)
        {
            ID = id;
        }

        public string ID { get; set; } = "";

        public bool IsEmpty { get { return string.IsNullOrEmpty(ID); } }
    }
}
