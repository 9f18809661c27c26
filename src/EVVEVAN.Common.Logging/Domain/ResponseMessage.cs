/*
 * Carries the outcome of a task: message and return code, paired trace and elapsed-time slots,
 * task and server identity, and start and end times, with a stopwatch already running from
 * construction.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace EVVEVAN.Common.Logging.Domain
{
#pragma warning disable 1591    

    [XmlType("ResponseMessage", Namespace = "http://www.dr.dk/EVVEVAN.Common.Logging.Domain")]
    public class ResponseMessage
    {
      /// <summary>
      /// Length of both Trace and ElapseTime, which are allocated once in the constructor, so valid
      /// slot indexes run 0 to 199.
      /// </summary>
      private static int _MAXTRACE=200;

      public string Message
      { get; set; }

        public int ReturnCode;

        public string[] Trace
        { get; set; }

        public long[] ElapseTime
        { get; set; }

        public long TotalElapseTime
        { get; set; }

        public int TaskID
        { get; set; }

        public string ServerName
        { get; set; }

        public DateTime StartTime;

        public DateTime EndTime;

        public bool IsFinished;

        public Stopwatch StopWatch;

        public ResponseMessage()
        {
           Message = "";
           ReturnCode = 0;
           Trace = new string[_MAXTRACE]; //Max 200 traces...
           ElapseTime = new long[_MAXTRACE]; //Time to execute segment of code...
           StopWatch = new Stopwatch();
           // Timing starts at construction, so elapsed readings include any time before the task
           // itself begins.
           StopWatch.Start();
           TotalElapseTime = 0;
           TaskID = -1;
           ServerName = "";
           StartTime = DateTime.Now;
           EndTime = DateTime.Now;
           IsFinished = false;
        }

    }
#pragma warning restore 1591

}
