/*
 * Smooths readings with a moving average over the last Items values, keeping separate windows for
 * int and double input. Type None passes values straight through without storing them, and Simple
 * averages the window. Setting Items, which the constructors also do, empties both windows. Every
 * window change and every read of Items takes a lock on the instance.
 */
using System;
using System.Collections.Generic;

namespace EvtaDor.Math
{
    public class Everage
    {
        EnumEverageType type = EnumEverageType.None;
        public EnumEverageType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Window length; when it is zero or negative the window is never trimmed and the mean
        /// covers every value given.
        /// </summary>
        int items = 0;

        List<int> values = new List<int>();
        List<double> valuesDouble = new List<double>();

        public Everage(EnumEverageType everageType) : this(everageType, 10)
        {
        }

        public Everage(EnumEverageType everageType, int items)
        {
            lock (this)
            {
                this.type = everageType;
                this.Items = items;
            }
        }

        public int Items
        {
            get
            {
                lock (this)
                {
                    return this.items;
                }
            }

            set
            {
                lock (this)
                {
                    this.items = value;
                    values.Clear();
                    valuesDouble.Clear();
                }
            }
        }

        public int NextValue(int newValue)
        {
            if (type == EnumEverageType.None)
            {
                return newValue;
            }

            lock (this)
            {
                // Drops the oldest value once the window is full: with Items 3 and values 1, 2, 3,
                // adding 4 leaves 2, 3, 4 and returns 3.
                if (items > 0 && values.Count == items)
                {
                    values.RemoveAt(0);
                }
                values.Add(newValue);

                switch (type)
                {
                    case EnumEverageType.Simple:
                        int sum = 0;
                        foreach (int value in values)
                        {
                            sum += value;
                        }
                        // The cast truncates toward zero: values 1 and 2 give 1.5 and return 1.
                        return (int)((float)sum / values.Count);
                }
            }

            // Reached for any type other than None and Simple, after the value has already been
            // stored.
            return 0;
        }

        /// <summary>
        /// The same window for double readings, kept apart from the int one; the mean is not rounded.
        /// </summary>
        public double NextValue(double newValue)
        {
            if (type == EnumEverageType.None)
            {
                return newValue;
            }

            lock (this)
            {
                if (items > 0 && valuesDouble.Count == items)
                {
                    valuesDouble.RemoveAt(0);
                }
                valuesDouble.Add(newValue);

                switch (type)
                {
                    case EnumEverageType.Simple:
                        double sum = 0;
                        foreach (double value in valuesDouble)
                        {
                            sum += value;
                        }
                        return sum / valuesDouble.Count;
                }
            }

            return 0;
        }
    }
}
