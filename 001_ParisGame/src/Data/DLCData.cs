/*
 * Sets up the shared DLC manager by calling its Init and then its Reset; the app ID table here is
 * empty.
 */
using Paris.Engine.Context;
using Paris.Engine.Helper;
using Paris.Game.DLC;

namespace Paris.Game.Data
{
    public static class DLCData
    {
        static readonly uint[] DLC_APP_IDS = new uint[0];
        
        public static void Init()
        {
            GameDLCManager ctx = GameDLCManager.Singleton;

            ctx.Init();
            ctx.Reset();
        }
    }
}
