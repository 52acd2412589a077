// Stand-in for the game engine: names a group of game objects of the active scene.
namespace Paris.Engine.Scene
{
    public class GroupID : CollectionIDString
    {
        public GroupID()
        {
        }

        public GroupID(string id) : base(id)
        {
        }

        /// <summary>The group of the active scene with this ID, or null.</summary>
        public GameObjectGroup GetGroup()
        {
            return Scene2d.Active?.GetGroup(this);
        }

        public override bool Equals(object obj)
        {
            return obj is GroupID other && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return (ID ?? "").GetHashCode();
        }
    }
}
