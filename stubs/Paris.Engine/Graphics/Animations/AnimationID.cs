// Stand-in for the game engine: names an animation of an animation set. Its index is looked up in
// the set of its Source animator, or else in SourceData; it stands for its name where a string is
// asked for.
namespace Paris.Engine.Graphics.Animations
{
    public class AnimationID : BaseAnimationCollectionID
    {
        public AnimationID()
        {
        }

        public AnimationID(string id) : base(id)
        {
        }

        public Animator2dData SourceData { get; set; }

        /// <summary>The index of the animation in its set, or -1 when the set has no such animation.</summary>
        public int GetAnimID()
        {
            Animator2dData data = Source != null ? Source.AnimationData : SourceData;
            return data != null ? data.GetAnimationIndex(ID) : -1;
        }

        public bool TryGetAnimID(out int animationID)
        {
            animationID = GetAnimID();
            return animationID >= 0;
        }

        public bool IsValid { get { return !IsEmpty && GetAnimID() >= 0; } }

        public static implicit operator string(AnimationID animationID)
        {
            return animationID?.ID;
        }

        public override string ToString()
        {
            return ID;
        }
    }
}
