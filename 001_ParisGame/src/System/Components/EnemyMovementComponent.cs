using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.Helper;
using Paris.Game.Actor;
using Paris.Game.Data;

namespace Paris.Game.System.Components
{
    /// <summary>
    /// Moves a non-player character toward a seek destination (its combat ring slot, a start
    /// position, a roaming point) and tells when it got there, was stopped or got stuck.
    /// </summary>
    public class EnemyMovementComponent
    {
        public enum SeekingResult
        {
            Seeking,
            ReachedDestination,
            WasInterrupted,
            GotStuck
        }

        /// <summary>Squared distance under which the destination counts as reached.</summary>
        private const float REACHED_DISTANCE_SQR = 16.0f;
        /// <summary>Squared distance under which the character counts as close to it.</summary>
        private const float CLOSE_DISTANCE_SQR = 64.0f * 64.0f;
        /// <summary>Seconds without moving after which a seek counts as stuck.</summary>
        private const float STUCK_DURATION = 1.0f;
        private const float STUCK_MOVE_EPSILON_SQR = 0.01f;

        private readonly NonPlayerCharacter _owner;

        /// <summary>Set while the seek is a roaming walk to a buzz position around the slot.</summary>
        private bool _isSeekingBuzzPosition;
        private bool _isSeeking;
        private float _stuckTimer;
        private Vector2 _lastPosition;

        public EnemyMovementComponent(NonPlayerCharacter owner)
        {
            _owner = owner;
        }

        public Vector2? SeekDestination { get; private set; }

        public bool HasSeekDestination => SeekDestination.HasValue;

        public bool HasReachedSeekDestination => SeekDestination.HasValue && Vector2.DistanceSquared(_owner.Position2D, SeekDestination.Value) <= REACHED_DISTANCE_SQR;

        public bool HasReachedClosePosition => SeekDestination.HasValue && Vector2.DistanceSquared(_owner.Position2D, SeekDestination.Value) <= CLOSE_DISTANCE_SQR;

        /// <summary>Set while the character waits before seeking its slot again.</summary>
        public bool IsStrictlyWaitingToSeekAgain { get; set; }

        public void SetSeekDestination(Vector2? destination, bool resetProgress)
        {
            SeekDestination = destination;
            if (resetProgress)
            {
                _stuckTimer = 0.0f;
                _lastPosition = _owner.Position2D;
            }
        }

        public void StartSeeking()
        {
            _isSeeking = true;
            _stuckTimer = 0.0f;
            _lastPosition = _owner.Position2D;
        }

        public void StopSeeking()
        {
            if (_isSeeking)
                (_owner as Enemy)?.SeekInDirection(Vector2.Zero);
            _isSeeking = false;
            SeekDestination = null;
        }

        /// <summary>Walks toward the destination for this frame.</summary>
        public SeekingResult UpdateSeeking(float deltaTime)
        {
            if (!_isSeeking || !SeekDestination.HasValue)
                return SeekingResult.WasInterrupted;

            if (HasReachedSeekDestination)
            {
                (_owner as Enemy)?.SeekInDirection(Vector2.Zero);
                // On arrival the enemy tries its attack (not at a roaming buzz position); a
                // started attack ends the seek.
                if ((_owner as Enemy)?.CheckSeekingAtDestination(_isSeekingBuzzPosition) == true)
                    return SeekingResult.WasInterrupted;
                return SeekingResult.ReachedDestination;
            }

            if (_stuckTimer >= STUCK_DURATION)
            {
                _stuckTimer = 0.0f;
                return SeekingResult.GotStuck;
            }

            Vector2 direction = SeekDestination.Value - _owner.Position2D;
            direction.Normalize();
            (_owner as Enemy)?.SeekInDirection(direction);
            return SeekingResult.Seeking;
        }

        /// <summary>After the frame's movement: counts how long the character has not moved.</summary>
        public void PostUpdateSeeking(float deltaTime)
        {
            Vector2 position = _owner.Position2D;
            if (_isSeeking && Vector2.DistanceSquared(position, _lastPosition) <= STUCK_MOVE_EPSILON_SQR)
                _stuckTimer += deltaTime;
            else
                _stuckTimer = 0.0f;
            _lastPosition = position;
        }

        /// <summary>
        /// Wanders around the character's combat ring slot, inside the ring's buzz area: picks a
        /// point, walks to it, then picks another.
        /// </summary>
        public SeekingResult DoRoaming(float deltaTime)
        {
            if (_owner.CombatRingSlot == null)
            {
                StopSeeking();
                return SeekingResult.WasInterrupted;
            }

            if (!SeekDestination.HasValue)
            {
                Vector3 slotPosition = _owner.CombatRingSlot.GetPosition(_owner);
                Rectangle area = GameSettings.Singleton.CombatRingBuzzArea;
                Vector2 destination = new Vector2(
                    slotPosition.X + area.X + (float)ParisMath.GetRandom() * area.Width,
                    slotPosition.Y + area.Y + (float)ParisMath.GetRandom() * area.Height);
                StartSeeking();
                SetSeekDestination(destination, true);
            }

            _isSeekingBuzzPosition = true;
            SeekingResult result = UpdateSeeking(deltaTime);
            _isSeekingBuzzPosition = false;
            if (result == SeekingResult.ReachedDestination || result == SeekingResult.GotStuck)
                SeekDestination = null;
            return result;
        }

        public void WritePacketSeekDestination(BinaryWriter packetWriter)
        {
            packetWriter.Write(SeekDestination.HasValue);
            if (SeekDestination.HasValue)
            {
                packetWriter.Write(SeekDestination.Value.X);
                packetWriter.Write(SeekDestination.Value.Y);
            }
        }

        public void ReadPacketSeekDestination(BinaryReader packetReader)
        {
            if (packetReader.ReadBoolean())
            {
                SeekDestination = new Vector2(packetReader.ReadSingle(), packetReader.ReadSingle());
                _isSeeking = true;
            }
            else
            {
                SeekDestination = null;
            }
        }
    }
}
