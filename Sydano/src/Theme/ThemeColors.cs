/*
 * Two fixed background colors, dark and light, as static readonly fields.
 */
using System.Drawing;

namespace Theme
{
    class ThemeColors
    {
        public static readonly Color DarkBackground = Color.FromArgb(38, 38, 38);
        public static readonly Color LightBackground = Color.FromArgb(240, 240, 240);
    }
}
