using System;

namespace SydaVan.Engine.Cleanse.Api
{
    /// <summary>
    /// Class will measure duration of key process tasks during cleanse or suppress processes
    /// </summary>
    public class ProcessDuration
    {
        public DateTime StartTime;
        public DateTime EndTime;

        public ProcessDuration(DateTime startTime)
        {
            StartTime = startTime;
        }

        /// <summary>
        /// Duration of the selected task
        /// </summary>
        public TimeSpan Duration
        {
            // Zero or negative when EndTime was never set, because it then holds
            // DateTime.MinValue.
            get { return (EndTime - StartTime); }
        }

        /// <summary>
        /// Duration from earliest linked process
        /// </summary>
        /// <param name="startDuration">The earliest linked process</param>
        public TimeSpan TotalDuration(ProcessDuration startDuration)
        {
            // Measures from the given step's start to this step's end, e.g. starts 10:00 and this
            // ends 10:45 give 45 minutes.
            return (EndTime - startDuration.StartTime);
        }

        /// <summary>
        /// Get the start time
        /// </summary>
        public String Start
        {
            get { return StartTime.ToString("dd/MM/yyyy HH:mm"); }
        }

        /// <summary>
        /// Get the end time
        /// </summary>
        public String End
        {
            get { return EndTime.ToString("dd/MM/yyyy HH:mm"); }
        }

        /// <summary>
        /// Will correctly check time period and correctly report on hours, minutes and seconds
        /// </summary>
        /// <param name="processTime">The time period to report on (start to end time or end to start time)</param>
        private string ReportTime(TimeSpan processTime)
        {
            // Uses the components, not totals, so days are dropped: 1 day 2 hours reads as "2
            // hours, 0 minutes and 0 seconds".
            String hours = processTime.Hours == 1 ? "hour" : "hours";
            String minutes = processTime.Minutes == 1 ? "minute" : "minutes";
            String seconds = processTime.Seconds == 1 ? "second" : "seconds";

            // Leading units that are zero are left out, e.g. 0:05:01 gives "5 minutes and 1
            // second". A negative span yields negative numbers.
            if (processTime.Hours > 0)
            {
                return $"{processTime.Hours} {hours}, {processTime.Minutes} {minutes} and {processTime.Seconds} {seconds}";
            }
            if (processTime.Minutes > 0)
            {
                return $"{processTime.Minutes} {minutes} and {processTime.Seconds} {seconds}";
            }

            return $"{processTime.Seconds} {seconds}";
        }

        /// <summary>
        /// Will report back formatted duration of time period
        /// </summary>
        /// <returns>String</returns>
        public string HoursMinutesSecondsString()
        {
            return ReportTime(Duration);
        }

        /// <summary>
        /// Will report back formatted duration of time period from the start of a linked process
        /// </summary>
        /// <param name="startDuration">The earliest linked process</param>
        /// <returns>String</returns>
        public string TotalHoursMinutesSecondsString(ProcessDuration startDuration)
        {
            return ReportTime(TotalDuration(startDuration));
        }
    }
}
