namespace Paris.Game
{
    /// <summary>
    /// Messages game objects send one another (the magnet, the mob barricade).
    /// </summary>
    public static class GameObjectMessage
    {
        /// <summary>
        /// Receivers cast any message kind they get to this enum and read its extra info without a
        /// check, so these kinds sit above every engine and game message kind (0..157) and none is
        /// taken for another.
        /// </summary>
        public enum MessageType
        {
            MAGNET_INTERACT = 1000,
            MOB_BARRICADE_RESTORED
        }
    }
}
