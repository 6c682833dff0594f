/*
 * Holds the serial key and trial start bytes and works out how many trial days remain.
 */
using System;

namespace MergeXL
{

    public static class License
    {
        public static byte[] SerialKey;
        public static byte[] TrialStart;

        public static int GetDaysLeft()
        {
            // Needs at least 8 bytes, read as DateTime ticks; only the date part counts.
            var start = new DateTime(BitConverter.ToInt64(TrialStart, 0)).Date;

            // Started 10 days ago gives 30 - 10 = 20.
            double daysLeft = 30 - (DateTime.Now.Date - start).TotalDays;
            return (int)daysLeft;
        }

    }
    public class SerialKeyException : Exception
    {
        public SerialKeyException() :
            base(String.Format("Invalid or damaged serial key. Please re-install {0}.", MergeXLLib.Application.AppName))
        {

        }
    }

}
