using System.IO;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine.Input;
using Paris.Engine.Menu.Control;

namespace Paris.Game.Controller
{
    /// <summary>
    /// The game's actions for one player (attack, jump, special...) and its two movement inputs,
    /// with their state this frame and the last: triggered, just triggered, released. It is the
    /// player's controller (PlayerInfo.Controller): its actions are held by the input of the local
    /// player, or read from the network for a remote one; Update ends each frame.
    /// </summary>
    public class GamePlayerController : BaseController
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

        private readonly bool[] _previousTriggered = new bool[ActionCount];
        private readonly Vector2[] _directions = new Vector2[DirectionCount];

        public bool IsReleased(int action)
        {
            return !IsTriggered(action) && _previousTriggered[action];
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

        /// <summary>Ends a frame: what is pressed becomes the previous state.</summary>
        public override void Update()
        {
            for (int i = 0; i < ActionCount; ++i)
                _previousTriggered[i] = IsTriggered(i);
            base.Update();
        }

        public void SetDirection(int movement, Vector2 direction)
        {
            _directions[movement] = direction;
        }

        public override void LogDump()
        {
            _log.Info($"Controller: actions {string.Join(",", _previousTriggered)} (last frame) digital {_directions[MovementDigital]} analog {_directions[MovementAnalog]}");
        }

        /// <summary>Writes the state of the actions and directions; neutral writes nothing pressed.</summary>
        public void WritePacket(BinaryWriter packetWriter, bool neutral)
        {
            int bits = 0;
            for (int i = 0; i < ActionCount; ++i)
            {
                if (!neutral && IsTriggered(i))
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
            Update();
            int bits = packetReader.ReadByte();
            for (int i = 0; i < ActionCount; ++i)
                SetHeld(i, (bits & (1 << i)) != 0);
            for (int i = 0; i < DirectionCount; ++i)
                _directions[i] = new Vector2(packetReader.ReadSingle(), packetReader.ReadSingle());
        }
    }
}
