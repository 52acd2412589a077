// Stand-in for the game engine: names an entry (animation, texture) of an animation set.
namespace Paris.Engine.Graphics.Animations
{
    public class BaseAnimationCollectionID : CollectionIDString
    {
        public BaseAnimationCollectionID()
        {
        }

        public BaseAnimationCollectionID(string id) : base(id)
        {
        }

        /// <summary>The animator whose animation set the ID is looked up in.</summary>
        public Animator2d Source { get; set; }
    }
}
