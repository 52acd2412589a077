// Stand-in for the game engine: what the playfield's heightmap holds at a point: the floor's height
// and its tile flags. HeightFlags names the same bits as PlayfieldFlag (callers test Flag with either).
namespace Paris.Engine.Helper
{
    public class HeightmapInfo
    {
        public enum HeightFlags
        {
            None = 0,
            Pit = (int)PlayfieldFlag.Pit
        }

        public float Height { get; set; }

        public PlayfieldFlag Flag { get; set; }
    }
}
