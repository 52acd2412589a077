using Microsoft.Xna.Framework;
using Paris.Game.Actor;

namespace Paris.Game.Attacks
{
    /// <summary>
    /// The board moves of a cosmic surfer's rising and air attacks: the rising attack pushes the
    /// surfer up, then it coasts forward on the board while it rises; the air attack coasts
    /// forward and down.
    /// </summary>
    public class SurfAttack
    {
        private ICosmicSurfer _surfer;
        private float _risingStartHeight;
        private bool _isCoasting;

        public void Setup(ICosmicSurfer surfer)
        {
            _surfer = surfer;
        }

        public void Reset()
        {
            _risingStartHeight = 0f;
            _isCoasting = false;
        }

        private Character Character => _surfer?.SurferCharacter;

        public void StartStateAttackRising()
        {
            if (Character == null)
                return;
            _risingStartHeight = Character.Position.Z;
            _isCoasting = false;
        }

        /// <summary>Once pushed up high enough, the surfer goes into the coast state.</summary>
        public void UpdateStateAttackRising(float deltaTime)
        {
            if (Character == null || _isCoasting)
                return;
            if (Character.Position.Z - _risingStartHeight >= _surfer.RisingAttackPushUpHeightThreshold)
            {
                _isCoasting = true;
                _surfer.SurferFSM.ChangeState(_surfer.AttackRisingCoastState);
            }
        }

        /// <summary>
        /// Coasts forward while the board rises (no faster than its max vertical speed), slowed by
        /// the coast's vertical acceleration; once it stops rising, the coast ends in the air and
        /// the surfer comes down.
        /// </summary>
        public void UpdateStateAttackRisingCoast(float deltaTime)
        {
            Character character = Character;
            if (character?.BodyComponent == null)
                return;
            var displacement = character.BodyComponent.Displacement;
            float forward = character.HorizontalValue;
            displacement.Speed = new Vector3(displacement.Speed.X, displacement.Speed.Y, MathHelper.Min(displacement.Speed.Z, _surfer.RisingAttackCoastVerticalMaxSpeed));
            displacement.MaxSpeed = new Vector3(forward * _surfer.RisingAttackCoastHorizontalSpeed, 0f, character.GravityMaxSpeed);
            displacement.Acceleration = new Vector3(_surfer.RisingAttackCoastHorizontalAcceleration, 0f, _surfer.RisingAttackCoastVerticalAcceleration);
            if (displacement.Speed.Z <= 0f)
            {
                _isCoasting = false;
                _surfer.StopRisingAttack();
            }
        }

        /// <summary>During the air attack the surfer glides forward and down.</summary>
        public void UpdateAirAttackCoast(float deltaTime)
        {
            Character character = Character;
            if (character?.BodyComponent == null)
                return;
            var displacement = character.BodyComponent.Displacement;
            float forward = character.HorizontalValue;
            displacement.MaxSpeed = new Vector3(forward * _surfer.AirAttackCoastHorizontalSpeed, 0f, _surfer.AirAttackCoastVerticalMaxSpeed);
            displacement.Acceleration = new Vector3(_surfer.AirAttackCoastHorizontalAcceleration, 0f, _surfer.AirAttackCoastVerticalAcceleration);
        }
    }
}
