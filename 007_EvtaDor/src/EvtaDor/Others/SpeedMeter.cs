/*
 * Measures a rate: Count signals once per countMax calls, and GetSpeed divides countMax by the
 * seconds since its previous call or construction.
 */
using System;

namespace EvtaDor.Others
{
    public class SpeedMeter
    {
        /// <summary>
        /// Pocet pro vypocet odecteni
        /// </summary>
        private int countMax = 100;
        private int countActual = 0;

        private DateTime dateTimeLast = DateTime.Now;

        public SpeedMeter() {}


        public SpeedMeter(int count)
        {
            countMax = count;
        }

        /// <summary>
        /// Returns TRUE if first polozka,
        /// else returns FALSE
        /// </summary>
        public bool Count()
        {
            // countActual starts at 0, so the first call returns true; with countMax 100, calls 1,
            // 101 and 201 return true.
            if (--countActual > 0)
            {
                return false;
            }

            countActual = countMax;
            return true;

        }

        public float GetSpeed()
        {
            TimeSpan ts = DateTime.Now - this.dateTimeLast;
            dateTimeLast = DateTime.Now;

            return (float)((float)countMax / ts.TotalSeconds);

        }
    }
}
