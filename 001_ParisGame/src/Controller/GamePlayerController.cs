using System.IO;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine.Input;

namespace Paris.Game.Controller
{
    /// <summary>
    /// The game's actions for one player (attack, jump, special...) and its two movement inputs,
    /// with their state this frame and the last: triggered, just triggered, released. The state
    /// is set by the input of the local player, or read from the network for a remote one.
    /// </summary>
    public class GamePlayerController
    {
        // Action ids.
        public int AttackAction => 0;
        public int PowerAttackAction => 1;
        public int SpecialAttackAction => 2;
        public int JumpAction => 3;
        public int DodgeBlockParryAction => 4;
        public int TeamSwapAction => 5;
        public int MenuPause => 6;
        public int ShowPlayerIDAction => 7;
        private const int ActionCount = 8;

        // Direction input ids.
        public int MovementDigital => 0;
        public int MovementAnalog => 1;
        private const int DirectionCount = 2;

        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        private readonly bool[] _triggered = new bool[ActionCount];
        private readonly bool[] _previousTriggered = new bool[ActionCount];
        private readonly Vector2[] _directions = new Vector2[DirectionCount];

        public bool IsTriggered(int action)
        {
            return _triggered[action];
        }

        public bool IsJustTriggered(int action)
        {
            return _triggered[action] && !_previousTriggered[action];
        }

        public bool IsReleased(int action)
        {
            return !_triggered[action] && _previousTriggered[action];
        }

        /// <summary>The direction of one movement input.</summary>
        public Vector2 GetDirection(int movement)
        {
            return _directions[movement];
        }

        /// <summary>The analog direction, or the digital one when the stick is at rest (only the digital one with digitalOnly).</summary>
        public Vector2 GetDirection(bool digitalOnly = false)
        {
            if (digitalOnly || _directions[MovementAnalog] == Vector2.Zero)
                return _directions[MovementDigital];
            return _directions[MovementAnalog];
        }

        /// <summary>Starts a frame: what was pressed becomes the previous state.</summary>
        public void BeginFrame()
        {
            _triggered.CopyTo(_previousTriggered, 0);
        }

        public void SetAction(int action, bool triggered)
        {
            _triggered[action] = triggered;
        }

        public void SetDirection(int movement, Vector2 direction)
        {
            _directions[movement] = direction;
        }

        /// <summary>The rumble last asked of this player's pad and for how long (seconds).</summary>
        public RumbleLevel Rumble { get; private set; }

        public float RumbleDuration { get; private set; }

        public void SetRumble(RumbleLevel level, float duration)
        {
            Rumble = level;
            RumbleDuration = duration;
        }

        public void LogDump()
        {
            _log.Info($"Controller: actions {string.Join(",", _triggered)} digital {_directions[MovementDigital]} analog {_directions[MovementAnalog]}");
        }

        /// <summary>Writes the state of the actions and directions; neutral writes nothing pressed.</summary>
        public void WritePacket(BinaryWriter packetWriter, bool neutral)
        {
            int bits = 0;
            for (int i = 0; i < ActionCount; ++i)
            {
                if (!neutral && _triggered[i])
                    bits |= 1 << i;
            }
            packetWriter.Write((byte)bits);
            for (int i = 0; i < DirectionCount; ++i)
            {
                Vector2 direction = neutral ? Vector2.Zero : _directions[i];
                packetWriter.Write(direction.X);
                packetWriter.Write(direction.Y);
            }
        }

        public void ReadPacket(BinaryReader packetReader)
        {
            BeginFrame();
            int bits = packetReader.ReadByte();
            for (int i = 0; i < ActionCount; ++i)
                _triggered[i] = (bits & (1 << i)) != 0;
            for (int i = 0; i < DirectionCount; ++i)
                _directions[i] = new Vector2(packetReader.ReadSingle(), packetReader.ReadSingle());
        }
    }
}
