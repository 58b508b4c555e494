/*
 * Counts down a timeout begun by Start. Each read of IsTimeOut measures the elapsed time and stops
 * the timer once it exceeds TimeOut. With TimeOut unset it is zero, so the first read after any
 * elapsed time stops the timer.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace EvtaDor.Others
{
    class TimeOutTimer
    {
        DateTime timeStart = DateTime.Now;

        TimeSpan timeOut;
        TimeSpan timeActual;

        bool running = false;

        public float TimeOut
        {
            get { return (float)timeOut.TotalMilliseconds; }
            set { timeOut = TimeSpan.FromMilliseconds(value); }
        }
        public void Start()
        {
            running = true;
            timeStart = DateTime.Now; 
        }

        public bool IsRunning
        {
            get { return running; }
        }

        /// <summary>
        /// Returns TRUE while the timer is started and TIME is not OUT,
        /// returns FALSE if TIME is OUT or timeOut is not Started
        /// </summary>
        public bool IsTimeOut
        {
            get
            {
                if (running == false)
                    return false;

                timeActual = DateTime.Now - timeStart;

                // Strictly greater: with TimeOut 500, a read at 600 ms stops the timer and returns
                // false.
                if (timeActual > this.timeOut)
                {
                    running = false;
                }

                return running;
            }
        }

        public TimeSpan Time
        {
            get 
            {
                if (running == false)
                    return TimeSpan.FromMilliseconds(0);
                else
                    return timeOut - timeActual;
            }
        }
    }
}
