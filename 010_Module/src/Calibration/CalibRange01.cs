/*
 * Tracks the span of roll angles seen during a calibration pass. Start sets the Yes flag and opens
 * a window 5 degrees either side of the current roll. Each Process call widens the shared
 * Items.rangeMin and Items.rangeMax to include the new roll and returns a status line. End clears
 * the flag. The state is static and held in Items, so Start must run before Process.
 */
using System.Windows;
using System.Windows.Controls;


using static SensorsBaseApp.SensorsForApp;

using WindowsRehabMovement.Data;


namespace Calibration
{
    public class CalibRange01
    {
        private static string textOut = null;

        private static bool yes;
        public static bool Yes
        {
            get { return yes; }
            set { yes = value; }
        }

        public static void Start(ref DataMovement dataAGMIn)
        {
            Yes = true;

            // The cast truncates toward zero, so a roll of 12.7 gives center 12, min 7 and max 17.
            Items.rangeCenter = (int)dataAGMIn.Roll;
            Items.rangeMin = Items.rangeCenter - 5;
            Items.rangeMax = Items.rangeCenter + 5;

            CreateText(ref dataAGMIn);
        }

        public static void End()
        {
            Yes = false;
        }

        public static string Process(ref DataMovement dataAGMIn)
        {
            // The bounds are compared against the unrounded roll, and a NaN roll fails both tests,
            // so the range stays unchanged.
            if (Items.rangeMin > dataAGMIn.Roll)
            {
                Items.rangeMin = (int)dataAGMIn.Roll;
            }
            if (Items.rangeMax < dataAGMIn.Roll)
            {
                Items.rangeMax = (int)dataAGMIn.Roll;
            }

            CreateText(ref dataAGMIn);

            return textOut;
        }

        private static void CreateText(ref DataMovement dataAGMIn)
        {
            // The roll is shown twice, rounded to whole degrees and with two decimals.
            textOut = "<<< Min = " + Items.rangeMin +
                               ", Stred = " + Items.rangeCenter +
                               ", Max = " + Items.rangeMax +
                               " ---> Hodnota = " + dataAGMIn.Roll.ToString("F0") +
                               "st (" + dataAGMIn.Roll.ToString("F2") + ") >>>";
        }
    }
}
