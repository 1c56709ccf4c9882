#region Using Directives

using System;
using System.Drawing;

#endregion

namespace System.Drawing
{
    public static class ColorHelper
    {
        /// <summary>
        /// Builds a colour from HSL: hue 0 to 360, saturation and lighting 0 to 1, alpha 0 to 255.
        /// </summary>
        public static Color FromHsl(int alpha, float hue, float saturation, float lighting)
        {
            if (0 > alpha || 255 < alpha)

                throw new ArgumentOutOfRangeException("alpha");
            if (0f > hue || 360f < hue)

                throw new ArgumentOutOfRangeException("hue");
            if (0f > saturation || 1f < saturation)

                throw new ArgumentOutOfRangeException("saturation");
            if (0f > lighting || 1f < lighting)

                throw new ArgumentOutOfRangeException("lighting");

            if (0f == saturation)
            {

                return Color.FromArgb(alpha, Convert.ToInt32(lighting * 255), Convert.ToInt32(lighting * 255), Convert.ToInt32(lighting * 255));
            }



            Single fMax, fMid, fMin;

            // fMax and fMin are the largest and smallest channel values; example: l=0.25 with s=1
            // gives fMax 0.5 and fMin 0.
            if (0.5 < lighting)
            {

                fMax = lighting - lighting * saturation + saturation;

                fMin = lighting + lighting * saturation - saturation;

            }
            else
            {

                fMax = lighting + lighting * saturation;

                fMin = lighting - lighting * saturation;

            }



            // The sextant picks the channel order; a hue of exactly 360 gives 6 and falls to the
            // default red-major case, like 0.
            var iSextant = (int)Math.Floor(hue / 60);

            if (300 <= hue)
            {

                hue -= 360;

            }



            hue /= 60;

            // hue is reduced to the offset within the sextant pair so that fMid rises or falls
            // linearly across each 60-degree span.
            hue -= (float)2 * (float)Math.Floor(((iSextant + 1) % 6) / (float)2);

            if (0 == iSextant % 2)
            {

                fMid = hue * (fMax - fMin) + fMin;

            }
            else
            {

                fMid = fMin - hue * (fMax - fMin);

            }



            int iMax = Convert.ToInt32(fMax * 255);

            int iMid = Convert.ToInt32(fMid * 255);

            int iMin = Convert.ToInt32(fMin * 255);



            switch (iSextant)
            {

                case 1:

                    return Color.FromArgb(alpha, iMid, iMax, iMin);

                case 2:

                    return Color.FromArgb(alpha, iMin, iMax, iMid);

                case 3:

                    return Color.FromArgb(alpha, iMin, iMid, iMax);

                case 4:

                    return Color.FromArgb(alpha, iMid, iMin, iMax);

                case 5:

                    return Color.FromArgb(alpha, iMax, iMin, iMid);

                default:

                    return Color.FromArgb(alpha, iMax, iMid, iMin);

            }
        }
    }

    public static class ColorExtensions
    {
        public static String ToHtmlColor(this Color sender)
        {
            return "#" + sender.R.ToString("X2") + sender.G.ToString("X2") + sender.B.ToString("X2");
        }

        // lightens the target color by the percentage
        public static Color Lighten(this System.Drawing.Color color, float percent)
        {
            // Brightness here is the HSL lightness, so lightening scales lightness up by percent
            // times itself; for example 0.4 with 0.5 gives 0.6.
            float brightness = color.GetBrightness();
            brightness = brightness + (brightness * percent);

            if (brightness > 1)
            {
                brightness = 1;
            }
            else if (brightness <= 0)
            {
                // A result of zero or below becomes 0.1, so lightening black still yields a dark
                // grey; lightness that starts at 0 always ends up here.
                brightness = 0.1f;
            }

            return ColorHelper.FromHsl(color.A, color.GetHue(), color.GetSaturation(), brightness);
        }

        // darkens the target color by the percentage
        public static Color Darken(this System.Drawing.Color color, float percent)
        {
            float brightness = color.GetBrightness();
            brightness = brightness - (brightness * percent);

            if (brightness > 1)
            {
                brightness = 1;
            }
            else if (brightness <= 0)
            {
                brightness = 0;
            }

            return ColorHelper.FromHsl(color.A, color.GetHue(), color.GetSaturation(), brightness);
        }



    }

}
