// Stand-in for the game engine: the kinds of custom animation messages.
namespace Paris.Engine.Graphics.Animations
{
    public enum CustomMessageTypes
    {
        Action,
        ActivateSpawner,
        AnimationEvent,
        Attack,
        // One kind of message (its data is a CombatReactionAnimationMessageData) under the names the game reads it by.
        CombatReaction,
        CombatReactionAnimationMessage = CombatReaction,
        Reaction = CombatReaction,
        // One kind (a ShakeObjectAnimationMessageData) under two names.
        ShakeObject,
        ShakeObjectAnimationMessage = ShakeObject,
        Spawn,
        ThrowReactionAnimationMessage
    }
}
