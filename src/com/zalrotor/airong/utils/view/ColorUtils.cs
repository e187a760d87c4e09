/*
 * Builds Unity colors from 0–255 channel values or from a 0xRRGGBB integer, with alpha already in
 * 0–1.
 */
using UnityEngine;

namespace com.zalrotor.airong.utils.view
{
    public class ColorUtils
    {
        public static Color ColorRGB(float r, float g, float b, float a = 1f)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a);
        }

        public static Color ColorHEX(int hexadecimal, float alpha = 1f)
        {
            // Shift binds tighter than &, so each channel is one byte. For example, 0xFF8000 gives
            // r 1, g 128/255 ≈ 0.502 and b 0, and bits above the low 24 are ignored.
            return new Color
            {
                r = ((hexadecimal >> 16 & 255) / 255f),
                g = ((hexadecimal >> 8 & 255) / 255f),
                b = ((hexadecimal & 255) / 255f),
                a = alpha
            };
        }
    }
}
