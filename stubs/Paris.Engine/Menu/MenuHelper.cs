// Stand-in for the game engine: helpers the game's menus share.
using System;
using Paris.Engine.Menu.Control;

namespace Paris.Engine.Menu
{
    public static class MenuHelper
    {
        /// <summary>The text style of the engine's selection menus.</summary>
        public static TextSelectionItem.TextSelectionStyle GetDefaultTextSelectionStyle()
        {
            return new TextSelectionItem.TextSelectionStyle();
        }

        /// <summary>A time in seconds as minutes and seconds, e.g. 125.4 gives "02:05".</summary>
        public static string GetTimeString(float seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Max(0f, seconds));
            return string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
        }

        /// <summary>
        /// Shows a number with the animated digits among the object's children: the last child is
        /// the units, the one before it the tens, and so on; each shows its digit as its frame.
        /// Leading zeros are hidden unless <paramref name="showLeadingZeros"/>.
        /// </summary>
        public static void SetupAnimatedObjectValueOnChildren(MenuObject obj, int value, bool showLeadingZeros)
        {
            int rest = Math.Abs(value);
            for (int i = obj.Children.Count - 1; i >= 0; i--)
            {
                AnimatedObjectControl digit = obj.Children[i] as AnimatedObjectControl;
                if (digit == null)
                    continue;
                digit.Animator.CurrentFrameID = rest % 10;
                digit.Animator.Paused = true;
                digit.Visible = showLeadingZeros || rest > 0 || i == obj.Children.Count - 1;
                rest /= 10;
            }
        }
    }
}
