using Microsoft.Xna.Framework;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step that moves the enemy by Offset from where it is.
    /// </summary>
    [DisplayName("Set Position")]
    public class SetPositionSpawnAction : SpawnAction
    {
        [Category("Specific")]
        public Vector3 Offset { get; set; }

        public override string UIDisplay { get { return "Move by (" + Offset.X + "," + Offset.Y + "," + Offset.Z + ")"; } }

        public override void Start(Enemy owner)
        {
            owner.Position += Offset;
        }
    }
}
