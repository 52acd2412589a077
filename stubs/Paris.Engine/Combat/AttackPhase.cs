// Stand-in for the game engine: the phase an attack is in. The game's files name the same phase in
// several ways, so each phase has its aliases; the remaining names are phases of their own.
namespace Paris.Engine.Combat
{
    public enum AttackPhase : byte
    {
        None = 0,
        Idle = None, Invalid = None, Unknown = None,

        Anticipation = 1,
        Antic = Anticipation, Startup = Anticipation, WindUp = Anticipation, Start = Anticipation, Intro = Anticipation,

        Active = 2,
        Attack = Active, Action = Active, Main = Active, Contact = Active, Impact = Active, Loop = Active, Middle = Active,

        Recovery = 3,
        Recover = Recovery, RECOVERY = Recovery, AnimRecovery = Recovery, End = Recovery, Outro = Recovery, WindDown = Recovery,

        Normal, Late, PriorityWindow, Channeling, Charge1, Charge2, Phase2, RECOVERY_2, First, Second, Third
    }
}
