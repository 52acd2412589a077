using Paris.Engine.Data;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Step known only from its data: the render priority named for the enemy's spawn. Nothing in
    /// the game reads an overriding priority, so starting it changes nothing.
    /// </summary>
    [DisplayName("Override Render Priority")]
    public class OverrideRenderPrioritySpawnAction : SpawnAction
    {
        [Category("Specific")]
        public RenderPriorityID Priority { get; set; } = new RenderPriorityID();

        public override string UIDisplay { get { return "Render priority " + Priority.ID; } }

        public override void Start(Enemy owner)
        {
        }
    }
}
