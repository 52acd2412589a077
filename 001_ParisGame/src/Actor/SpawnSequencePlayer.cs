using System.Collections.Generic;
using System.IO;
using Paris.Engine.Helper;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Plays an enemy's spawn sequence: its actions one after the other, each started on the
    /// enemy, updated every tick and followed by the next once it is done. The actions before the
    /// sequence's spawn trigger make the pre-spawn, played while the enemy waits to spawn; the
    /// rest are played once it spawns.
    /// </summary>
    public class SpawnSequencePlayer
    {
        private readonly SpawnSequence _sequence;
        private int _actionIndex = -1;
        private bool _isDone;
        private bool _waitingForSpawn;

        public Enemy Owner { get; }

        /// <summary>Seconds since the current action started.</summary>
        public float Timer { get; private set; }

        /// <summary>Timer as it was before the last tick.</summary>
        public float PreviousTimer { get; private set; }

        public bool IsInPreSpawn { get; private set; }

        /// <summary>True once every action of the sequence is over (or the sequence stopped).</summary>
        public bool IsDone => _isDone;

        public SpawnSequencePlayer(Enemy owner, SpawnSequence sequence)
        {
            Owner = owner;
            _sequence = sequence;
        }

        /// <summary>
        /// A player of one of the enemy's spawn sequences picked at random, or null when it has
        /// none that the spawn sequence list holds.
        /// </summary>
        public static SpawnSequencePlayer Create(Enemy owner)
        {
            if (SpawnSequenceList.Singleton == null || owner.SpawnSequences.Count == 0)
            {
                return null;
            }

            List<SpawnSequence> sequences = new List<SpawnSequence>();
            foreach (SpawnSequenceIDForList entry in owner.SpawnSequences)
            {
                SpawnSequence sequence = SpawnSequenceList.Singleton.GetSpawnSequence(entry.Sequence);
                if (sequence != null)
                {
                    sequences.Add(sequence);
                }
            }

            if (sequences.Count == 0)
            {
                return null;
            }

            return new SpawnSequencePlayer(owner, sequences[ParisMath.DefaultRandomizer.Next(sequences.Count)]);
        }

        private int SpawnTriggerIndex
        {
            get
            {
                return _sequence.Actions.FindIndex(action => action.IsSpawnTrigger);
            }
        }

        private SpawnAction CurrentAction => _waitingForSpawn ? null : _sequence.GetAction(_actionIndex);

        public void Reset()
        {
            _actionIndex = -1;
            _isDone = false;
            _waitingForSpawn = false;
            IsInPreSpawn = false;
            Timer = 0f;
            PreviousTimer = 0f;
        }

        /// <summary>
        /// Plays the actions before the spawn trigger.
        /// </summary>
        public void StartPreSpawn()
        {
            IsInPreSpawn = true;
            if (SpawnTriggerIndex > 0)
            {
                StartAction(0);
            }
        }

        /// <summary>
        /// Plays the actions from the spawn trigger on (all of them when there is no trigger).
        /// </summary>
        public void StartPostSpawn()
        {
            IsInPreSpawn = false;
            int first = global::System.Math.Max(SpawnTriggerIndex, 0);
            if (_waitingForSpawn || _actionIndex < first)
            {
                _waitingForSpawn = false;
                StartAction(global::System.Math.Max(_actionIndex, first));
            }
        }

        private void StartAction(int index)
        {
            _actionIndex = index;
            Timer = 0f;
            PreviousTimer = 0f;

            SpawnAction action = CurrentAction;
            if (action == null)
            {
                _isDone = !IsInPreSpawn;
                return;
            }
            action.Start(Owner);
        }

        public void Tick(float deltaTime)
        {
            SpawnAction action = CurrentAction;
            if (action == null)
            {
                return;
            }

            PreviousTimer = Timer;
            Timer += deltaTime;
            action.HandleUpdate(this);
            PostTick();
        }

        /// <summary>
        /// Moves past every finished action to the next one; the pre-spawn stops at the spawn
        /// trigger.
        /// </summary>
        public void PostTick()
        {
            SpawnAction action = CurrentAction;
            while (action != null && action.IsDone(this))
            {
                action.Stop(Owner);

                int next = _actionIndex + 1;
                if (IsInPreSpawn && next >= SpawnTriggerIndex)
                {
                    _actionIndex = next;
                    _waitingForSpawn = true;
                    return;
                }

                StartAction(next);
                action = CurrentAction;
            }
        }

        /// <summary>
        /// Ends the sequence where it is.
        /// </summary>
        public void Stop()
        {
            CurrentAction?.Stop(Owner);
            _actionIndex = _sequence.Actions.Count;
            _waitingForSpawn = false;
            _isDone = true;
        }

        public void RenderEditor(Enemy owner)
        {
            _sequence.RenderEditor(owner);
        }

        public void WritePacket(BinaryWriter packetWriter)
        {
            packetWriter.Write(_actionIndex);
            packetWriter.Write(Timer);
            packetWriter.Write(IsInPreSpawn);
            packetWriter.Write(_isDone);
            packetWriter.Write(_waitingForSpawn);
        }

        public void ReadPacket(BinaryReader packetReader)
        {
            _actionIndex = packetReader.ReadInt32();
            Timer = packetReader.ReadSingle();
            PreviousTimer = Timer;
            IsInPreSpawn = packetReader.ReadBoolean();
            _isDone = packetReader.ReadBoolean();
            _waitingForSpawn = packetReader.ReadBoolean();
        }
    }
}
