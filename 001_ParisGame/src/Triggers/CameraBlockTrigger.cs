using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.GameObject;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A zone of the stage where the camera stops for a fight: the actors of the current wave
    /// are added to it as they spawn, and once none of them is left (or the next wave is forced)
    /// the next wave starts.
    /// </summary>
    public class CameraBlockTrigger : GameObject2d
    {
        /// <summary>
        /// Where the camera must be in the zone for the block to start.
        /// </summary>
        public enum TriggeredAt
        {
            ZoneStart,
            ZoneCenter,
            ZoneEnd
        }

        /// <summary>
        /// The zone the camera is held in, relative to the trigger's position.
        /// </summary>
        public Rectangle InstanceZone { get; set; }

        public Rectangle Zone => InstanceZone;

        public TriggeredAt TriggerPoint { get; set; }
        public float DelayStart { get; set; }
        public bool HasSurvivalBoss { get; set; }
        public bool IsManagedManually { get; set; }
        public bool NeverUnlockCamera { get; set; }
        public int MaxInFlight { get; set; }
        public float MinFlightDelay { get; set; }
        public float MaxFlightDelay { get; set; }
        public float WanderScreenOffsetPositionTop { get; set; }
        public float WanderScreenOffsetPositionMiddle { get; set; }
        public float WanderScreenOffsetPositionBottom { get; set; }
        public GameObjectHandle CameoToFreeHandle { get; set; } = new GameObjectHandle();
        public List<EndBlockInfo> EndOfBlockActivation { get; set; } = new List<EndBlockInfo>();
        public List<WaveInfo> Waves { get; set; } = new List<WaveInfo>();

        /// <summary>
        /// The actors of the wave being fought.
        /// </summary>
        public List<GameObject2d> WaveContent { get; } = new List<GameObject2d>();

        /// <summary>
        /// Number of the wave being fought, from 0.
        /// </summary>
        public int CurrentWave { get; private set; }

        public override void Reset()
        {
            base.Reset();

            WaveContent.Clear();
            CurrentWave = 0;
        }

        public void AddToWave(GameObject2d actor)
        {
            if (actor != null && !WaveContent.Contains(actor))
            {
                WaveContent.Add(actor);
            }
        }

        /// <summary>
        /// Ends the current wave at once and starts the next one.
        /// </summary>
        public void ForceStartNextWave()
        {
            WaveContent.Clear();
            StartNextWave();
        }

        private void StartNextWave()
        {
            CurrentWave++;
            SendMessageAll((int)GameMessageType.CameraTriggerWaveStart, new IntNetworkMessageExtraInfo(CurrentWave));
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (WaveContent.Count == 0 || IsManagedManually)
            {
                return;
            }

            WaveContent.RemoveAll(actor => !actor.Active);
            if (WaveContent.Count == 0)
            {
                StartNextWave();
            }
        }
    }
}
