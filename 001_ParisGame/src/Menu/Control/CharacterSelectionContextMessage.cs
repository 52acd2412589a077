/*
 * Messages for character selection: moving, confirming and cancelling picks and palettes, continue
 * prompts, and Custom last at 8.
 */
namespace Paris.Game.Menu.Control
{
    public enum CharacterSelectionContextMessage
    {
        MoveSelection = 0,
        ConfirmCharacterSelection = 1,
        CancelCharacterSelection = 2,
        ContinueAction = 3,
        ConfirmUseContinue = 4,
        PaletteSelection = 5,
        ConfirmPaletteSelection = 6,
        CancelPaletteSelection = 7,
        Custom = 8
    }
}
