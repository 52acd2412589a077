/*
 * Vehicle animation states, spark phases from start through loop to end, and spark kinds for
 * braking and sprinting.
 */
namespace Paris.Game.System.Vehicles
{
    public enum VehicleAnimationState
    {
        Idle = 0,
        Brake = 1,
        Jump = 2
    }

    public enum VehicleSparkPhase
    {
        Start = 0,
        Loop = 1,
        End = 2
    }

    public enum VehicleSparkType
    {
        Brake = 0,
        HardBrake = 1,
        Sprint = 2
    }
}
