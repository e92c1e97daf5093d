using System;
using System.Collections.Generic;

using UnityEngine;

namespace UnityBase
{
    public static class MathExtensions
    {
        /// <summary>
        /// Returns the difference between two dates as seconds
        /// </summary>
        /// <param name="start">Starting time to subtract from</param>
        /// <param name="end">Ending time to subtract from</param>
        public static float ReturnTimeSpanDuration(string start, string end)
        {
            // Both strings are parsed with the current culture, so they should be written in a
            // matching format, such as GameManager.dateTimeFormat.
            DateTime startT = DateTime.Parse(start);
            DateTime endT = DateTime.Parse(end);

            // The result is negative when end comes before start. For example, 10:00:05 minus
            // 10:00:00 gives 5.0 seconds.
            TimeSpan dif = endT.Subtract(startT);

            float value = (float)(dif).TotalSeconds;

            return value;
        }

        public static float ReturnAvg(IList<float> vars)
        {
            float avg = 0.0f;
            foreach (float value in vars)
                avg = value + avg;

            // An empty list gives 0/0, so the result is NaN.
            avg /= vars.Count;

            return avg;
        }

        public static float ReturnVariance(IList<float> vars)
        {
            // This averages the squared distances from the mean. For example, {1, 3} gives
            // (1 + 1) / 2 = 1. An empty list gives NaN.
            float variance = 0.0f;
            float avg = ReturnAvg(vars);

            foreach (var value in vars)
                variance += (value - avg) * (value - avg);

            variance /= vars.Count;

            return variance;
        }
    }
}
