// Names the game's files use unqualified, for the whole project: the engine FSM's nested State and
// StateStep, and the engine's Range (which System.Range would otherwise make ambiguous).
global using static Paris.Engine.FSM.FSM;
global using Range = Paris.Engine.Types.Range;
