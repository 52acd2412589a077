// Stand-in for the game engine: colour helpers (alpha, hex strings, RGBA bytes in a stream).
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace Paris.Engine.Helper
{
    public static class ColorHelper
    {
        /// <summary>The colour with its alpha set to the given amount (0 to 1).</summary>
        public static Color WithAlpha(Color color, float alpha)
        {
            return new Color(color, alpha);
        }

        /// <summary>Reads "#RRGGBB" or "#RRGGBBAA" (the '#' is optional); false when the text is not such a colour.</summary>
        public static bool TryParseHexColorString(string text, out Color color)
        {
            color = Color.Transparent;
            if (text == null)
                return false;

            string hex = text.StartsWith("#") ? text.Substring(1) : text;
            if ((hex.Length != 6 && hex.Length != 8)
                || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
                return false;

            if (hex.Length == 6)
                value = (value << 8) | 0xFF;

            color = new Color((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
            return true;
        }

        /// <summary>Reads a colour stored as four bytes, R, G, B, A.</summary>
        public static Color ReadRGBA(BinaryReader reader)
        {
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            byte a = reader.ReadByte();
            return new Color(r, g, b, a);
        }

        /// <summary>Writes a colour as four bytes, R, G, B, A.</summary>
        public static void WriteRGBA(BinaryWriter writer, Color color)
        {
            writer.Write(color.R);
            writer.Write(color.G);
            writer.Write(color.B);
            writer.Write(color.A);
        }
    }
}
