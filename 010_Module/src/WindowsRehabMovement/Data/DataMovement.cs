/*
 * Extends a raw accel/gyro/mag sample with derived values. EverageSet copies the averaging
 * settings from Items into three per-axis averagers. Everage optionally smooths the acceleration.
 * Angles turns it into tilt angles in degrees. RabgePozNegOne maps roll onto -1..1 using the
 * calibrated range in Items. Each step reads fields written by the one before, so they must run in
 * that order.
 */
using System;


using SensorsBaseApp.Data;
using static SensorsBaseApp.SensorsForApp;


namespace WindowsRehabMovement.Data
{
    public class DataMovement : DataAccelGyroMag
    {
        /// <summary>
        /// Until EverageSet runs, the averagers use type None with 10 items, whatever Items holds.
        /// </summary>
        private EvtaDor.Math.Everage evarageAx = new EvtaDor.Math.Everage(EvtaDor.Math.EnumEverageType.None, 10);
        private EvtaDor.Math.Everage evarageAy = new EvtaDor.Math.Everage(EvtaDor.Math.EnumEverageType.None, 10);
        private EvtaDor.Math.Everage evarageAz = new EvtaDor.Math.Everage(EvtaDor.Math.EnumEverageType.None, 10);

        public double outAx = 0;
        public double outAy = 0;
        public double outAz = 0;

        public double normAx = 0;
        public double normAy = 0;
        public double normAz = 0;

        public double normGx = 0;
        public double normGy = 0;
        public double normGz = 0;

        public double normMx = 0;
        public double normMy = 0;
        public double normMz = 0;

        public double Pitch = 0;
        public double Roll = 0;
        public double Heading = 0;

        public double AngleX = 0;
        public double AngleY = 0;
        public double AngleZ = 0;

        public double RollPozNegOne = 0;
        
        public void EverageSet()
        {
            evarageAz.Type = evarageAy.Type = evarageAx.Type = Items.everageType;
            evarageAz.Items = evarageAy.Items = evarageAx.Items = Items.everageCount;
        }

        public void Everage()
        {
            // With type None the raw axes pass straight through and the averagers are not fed.
            if (Items.everageType == EvtaDor.Math.EnumEverageType.None)
            {
                outAx = Ax;
                outAy = Ay;
                outAz = Az;
            }
            else
            {
                outAx = evarageAx.NextValue(Ax);
                outAy = evarageAy.NextValue(Ay);
                outAz = evarageAz.NextValue(Az);
            }
        }

        public void Angles()
        {
            // Dividing by the vector length makes each component lie within -1..1, so Asin stays
            // defined. A zero vector yields NaN.
            normAx = outAx / Math.Sqrt((outAx * outAx) + (outAy * outAy) + (outAz * outAz));
            normAy = outAy / Math.Sqrt((outAx * outAx) + (outAy * outAy) + (outAz * outAz));
            normAz = outAz / Math.Sqrt((outAx * outAx) + (outAy * outAy) + (outAz * outAz));

            Pitch = AngleX = Math.Asin(normAx) / Math.PI * 180;
            // For example, the unit vector (0, 0.5, 0.866) gives roll = asin(0.5) = 30 degrees.
            Roll = AngleY = Math.Asin(normAy) / Math.PI * 180;
            Heading = AngleZ = Math.Asin(normAz) / Math.PI * 180;
        }

        public void RabgePozNegOne()
        {
            // A NaN roll, or one at or beyond ±85 degrees, produces NaN instead of a scaled value.
            if (Double.IsNaN(Roll) == false && -85 < Roll && Roll < 85)
            {
                double d = Roll - Items.rangeCenter;
                if (d < 0)
                {
                    // The denominator is negative, so the result is negative. For example, with
                    // center 12 and min 2, a roll of 7 gives 5 / -10 = -0.5.
                    RollPozNegOne = Math.Abs(d) / (Items.rangeMin - Items.rangeCenter);
                    if (RollPozNegOne < -1)
                    {
                        RollPozNegOne = -1;
                    }
                }
                else
                {
                    // With center 12 and max 17, a roll of 22 gives 10 / 5 = 2, which is clamped
                    // to 1.
                    RollPozNegOne = Math.Abs(d) / (Items.rangeMax - Items.rangeCenter);
                    if (RollPozNegOne > 1)
                    {
                        RollPozNegOne = 1;
                    }
                }
            }
            else
            {
                RollPozNegOne = Double.NaN;
            }
        }
    }
}
