// The engine's Range, which System.Range would otherwise make ambiguous in the read-writers.
global using Range = Paris.Engine.Types.Range;
