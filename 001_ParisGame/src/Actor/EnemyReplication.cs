/*
 * Extends non-player replication with five enemy flags for seek, roam and strafe data and for
 * spawn data. Any set flag makes ShouldUpdateNetwork true alongside the base check. Reset clears
 * all five flags after the base reset.
 */
using Paris.Engine;
using Paris.Engine.GameObject;

namespace Paris.Game.Actor
{
    public class EnemyReplication : NonPlayerCharacterReplication
    {
        public bool ReplicateSeekDestination;
        public bool ReplicateRoamSeeking;
        public bool ReplicateStrafeSeeking;
        public bool ReplicateSpawnValues;
        public bool ReplicateSpawnSetPosition;

        public override bool ShouldUpdateNetwork
        {
            get
            {
                // A single set flag is enough to ask for a network update, even when the base
                // reports nothing to send.
                return base.ShouldUpdateNetwork || ReplicateSeekDestination || ReplicateRoamSeeking || ReplicateStrafeSeeking || ReplicateSpawnValues || ReplicateSpawnSetPosition;
            }
        }

        public override void Reset()
        {
            base.Reset();
            ReplicateSeekDestination = false;
            ReplicateRoamSeeking = false;
            ReplicateStrafeSeeking = false;
            ReplicateSpawnValues = false;
            ReplicateSpawnSetPosition = false;
        }
    }
}
