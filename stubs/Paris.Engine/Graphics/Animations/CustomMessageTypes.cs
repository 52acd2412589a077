// Stand-in for the game engine: the kinds of custom animation messages.
namespace Paris.Engine.Graphics.Animations
{
    public enum CustomMessageTypes
    {
        Action,
        ActivateSpawner,
        AnimationEvent,
        Attack,
        CombatReaction,
        CombatReactionAnimationMessage,
        Reaction,
        ShakeObject,
        ShakeObjectAnimationMessage,
        Spawn,
        ThrowReactionAnimationMessage
    }
}
