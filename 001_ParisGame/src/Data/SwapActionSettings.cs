using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using static Paris.Game.Actor.Player;

namespace Paris.Game.Data
{
    /// <summary>
    /// How a hero enters during a team swap or a team help: where it appears, in which state, at
    /// what speed and cost, and what follows a grab.
    /// </summary>
    public class SwapActionSettings
    {
        /// <summary>What the entering hero does with a grabbed enemy.</summary>
        public enum GrabAction
        {
            None,
            Throw,
            PowerThrow
        }

        /// <summary>What the spawn offset is relative to.</summary>
        public enum SpawnRelative
        {
            ToCurrentHero,
            ToTarget,
            ToCameraCenter
        }

        public PlayerState State { get; set; } = PlayerState.Idle;

        public SpawnRelative RelativeTo { get; set; }

        public Vector3 Offset { get; set; }

        public bool InFlight { get; set; }

        public bool RequiresTarget { get; set; }

        public SpeedOnAxis ActionStartSpeed { get; set; } = new SpeedOnAxis();

        public float Delay { get; set; }

        public int EnergyCost { get; set; }

        public GrabAction GrabFollowUpAction { get; set; }

        public float GrabFollowUpDelay { get; set; }
    }
}
