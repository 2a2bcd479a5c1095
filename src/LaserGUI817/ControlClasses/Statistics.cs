/*
 * Static helpers that summarise a list of doubles. Each returns NaN for an empty list, and Mean
 * and Std_Dev round their results to two decimal places.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LaserGUI817.ControlClasses
{
    public static class Statistics
    {

        public static double Mean( List<double> list)
        {
            double ret = 0;
            if (list.Count == 0)
                return Double.NaN;

            foreach (Double item in list)
            {
                ret += (Double)item;
            }
            return Math.Round(ret / list.Count,2);

        }
        public static double Max(List<double> list)
        {
            if (list.Count == 0)
                return Double.NaN;

            return list.Max();
        }
        public static double Min(List<double> list)
        {
            if (list.Count == 0)
                return Double.NaN;

            return list.Min();
        }
        public static double Std_Dev(List<double> list)
        {
            double ret = 0;
            if (list.Count == 0)
                return Double.NaN;

            double mean = Statistics.Mean(list);

            foreach (Double item in list)
            {
                ret += Math.Pow(((Double)item - mean),2);
            }
            // This is the population deviation: it divides by Count, not Count-1, and it uses the
            // mean after rounding. Example {1,2,3,4}: the mean is 2.5, the squared deviations sum
            // to 5, 5/4 = 1.25, and sqrt gives 1.118, which rounds to 1.12.
            return Math.Round(Math.Sqrt(ret/list.Count),2);

        }


    }
}
