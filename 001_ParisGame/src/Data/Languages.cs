/*
 * Supported game languages numbered 0 to 12, with Count at 13 closing the range.
 */
namespace Paris.Game.Data
{
    public enum Languages
    {
        English = 0,
        French = 1,
        Japanese = 2,
        German = 3,
        Chinese = 4,
        Spanish = 5,
        SpanishLATAM = 6,
        Italian = 7,
        PortugueseBR = 8,
        Korean = 9,
        ChineseTrad = 10,
        Russian = 11,
        Ukranian = 12,
        Count = 13
    }
}
