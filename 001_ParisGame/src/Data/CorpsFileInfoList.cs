using System.Collections.Generic;

namespace Paris.Game.Data
{
    /// <summary>
    /// A list of corps files.
    /// </summary>
    public class CorpsFileInfoList : List<CorpsFileInfo>
    {
    }
}
