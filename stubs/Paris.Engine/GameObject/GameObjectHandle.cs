// Stand-in for the game engine: a link to a game object of the active scene, by its Id.
namespace Paris.Engine.GameObject
{
    public class GameObjectHandle : CollectionIDGuidIndexed
    {
        public GameObjectHandle()
        {
        }

        public GameObjectHandle(System.Guid id)
        {
            ID = id;
        }

        /// <summary>The object of the active scene with this Id, or null.</summary>
        public GameObject2d Target
        {
            get { return Scene.Scene2d.Active?.GetGameObject2dByID(ID); }
        }
    }
}
