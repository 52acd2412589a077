/*
 * Two play modes: Story at 0 and Arcade at 1.
 */
namespace Paris.Game
{
    public enum GameMode
    {
        Story = 0,
        Arcade = 1
    }
}
