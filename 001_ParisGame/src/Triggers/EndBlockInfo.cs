using Paris.Engine.Scene;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A group a camera block's end names, as its data holds it.
    /// </summary>
    public class EndBlockInfo
    {
        #region Fields

        public GroupID Group { get; set; } = new GroupID();
        public bool StartActive { get; set; }

        #endregion
    }
}
