/*
 * Parses degree, minute and optional second text into signed decimal degrees.
 */
using System;

namespace Calsarix.Library.Navigation
{
    public static class CoordinateConverter
    {
        public static float ToDecimalDegrees(string DM)
        {
            //DefaultLocation="49°43'33"N"
            //Split it into degree and minute
            int degreeMarkerIndex = DM.IndexOf('°');
            int minuteMarkerIndex = DM.IndexOf('\'');
            int secondMarkerIndex = DM.IndexOf('"');

            string d = DM.Substring(0, degreeMarkerIndex);
            int degree = int.Parse(d);

            string m = DM.Substring(degreeMarkerIndex + 1, minuteMarkerIndex - degreeMarkerIndex - 1);
            float minute = float.Parse(m, System.Globalization.CultureInfo.InvariantCulture);

            // minute * 60 / 3600 equals minute / 60: for 49°43'33"N this gives 43/60 ≈ 0.7167.
            double second = (minute * 60) / 3600;
            // When no double quote is found, IndexOf gives -1 and the seconds are skipped. Here
            // 33/3600 ≈ 0.0092 is added.
            if (secondMarkerIndex > minuteMarkerIndex)
                second += float.Parse(DM.Substring(minuteMarkerIndex + 1, secondMarkerIndex - minuteMarkerIndex - 1), System.Globalization.CultureInfo.InvariantCulture) / 3600;


            // A trailing S or W makes the result negative, and any other ending keeps it positive;
            // the example gives about 49.7258.
            return (float)((degree + second) * (DM.EndsWith("S") || DM.EndsWith("W") ? -1 : 1));
        }
    }
}
