using Paris.Game.Actor;

namespace Paris.Game.System.Components
{
    /// <summary>
    /// A part of a character that the character ticks after itself, renders with its sprite and
    /// dumps in its log (status effects...).
    /// </summary>
    public abstract class CharacterComponent
    {
        protected CharacterComponent()
        {
        }

        protected CharacterComponent(Character owner)
        {
            Owner = owner;
        }

        /// <summary>The character the component was added to (Character.AddComponent).</summary>
        public Character Owner { get; set; }

        public virtual void PostTick(float deltaTime)
        {
        }

        public virtual void Render(float priority)
        {
        }

        public virtual void LogDump()
        {
        }
    }
}
