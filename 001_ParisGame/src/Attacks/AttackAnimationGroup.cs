using Paris.Engine.Graphics.Animations;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// The three animations of an attack (start, loop, recovery) and how long the loop plays.
    /// </summary>
    public class AttackAnimationGroup
    {
        public enum LoopSettingType
        {
            /// <summary>The loop plays for LoopDuration seconds.</summary>
            Duration,
            /// <summary>The loop animation plays LoopRepeatCount times.</summary>
            RepeatCount
        }

        public AnimationID AnimStart { get; set; } = new AnimationID();

        public AnimationID AnimLoop { get; set; } = new AnimationID();

        public AnimationID AnimRecovery { get; set; } = new AnimationID();

        public LoopSettingType LoopSetting { get; set; }

        public float LoopDuration { get; set; }

        public int LoopRepeatCount { get; set; } = 1;

        /// <summary>How long the loop part lasts, in seconds, on the given animator.</summary>
        public float GetLoopDuration(Animator2d attackAnimator)
        {
            if (LoopSetting == LoopSettingType.Duration || attackAnimator == null || !attackAnimator.TryGetAnimationByName(AnimLoop.ID, out int animIndex))
                return LoopDuration;
            return attackAnimator.GetAnimationDuration(animIndex) * LoopRepeatCount;
        }
    }
}
