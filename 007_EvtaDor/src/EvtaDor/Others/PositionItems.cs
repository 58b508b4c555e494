/*
 * Holds a center entry and further slots keyed by EnumItems, each pairing a payload of type T with
 * a float position, and picks a payload for a queried position. The Set methods fill slots and
 * create a slot on first use. GetItem compares the query with each non-center slot relative to the
 * center. The center lives outside the dictionary, so Clear leaves it in place.
 */
using System;
using System.Collections.Generic;

namespace EvtaDor.Others
{
    class PositionItems<T>
    {
        /// <summary>
        /// Nested generic with its own parameter T1; the outer class only uses it as
        /// Items&lt;T&gt;.
        /// </summary>
        internal class Items<T1>
        {
            public T1 t = default(T1);
            public float value = 0;

            public Items() { }  
            public Items(T1 t, float value)
            {
                this.t = t;
                this.value = value;
            }
        }

        public enum EnumItems : int
        {
            None = 0,
            Center = 1,
            Item1 = 2,
            Item2 = 3,
            Item3 = 4,
            Item4 = 5,
        }

        Items<T> center = new Items<T>();

        Dictionary<EnumItems, Items<T> > itemsToData = new Dictionary<EnumItems, Items<T> >();


        public void Clear()
        {
            itemsToData.Clear();
        }

        public void SetItemT(EnumItems itemIn, T t)
        { 
            if (itemIn == EnumItems.Center)
            {
                center.t = t;
            }
            else
            {
                Items<T> item = null;
                if (itemsToData.ContainsKey(itemIn))
                {
                    item = itemsToData[itemIn];
                }
                else
                {
                    // A slot created here keeps default(T) until its payload is set, and GetItem
                    // can return that default.
                    item = new Items<T>();
                    itemsToData.Add(itemIn, item);
                }

                item.t = t;
            }
        }

        public void SetItemValue(EnumItems itemIn, float value)
        {
            if (itemIn == EnumItems.Center)
            {
                center.value = value;
            }
            else
            {
                Items<T> item = null;
                if (itemsToData.ContainsKey(itemIn))
                {
                    item = itemsToData[itemIn];
                }
                else
                {
                    item = new Items<T>();
                    itemsToData.Add(itemIn, item);
                }
                item.value = value;
            }
        }
        
        public void SetItemTAndValue(EnumItems itemIn, T t, float value)
        {
            if (itemIn == EnumItems.Center)
            {
                center.t = t;
                center.value = value;
            }
            else
            {
                Items<T> item = null;
                if (itemsToData.ContainsKey(itemIn))
                {
                    item = itemsToData[itemIn];
                }
                else
                {
                    item = new Items<T>();
                    itemsToData.Add(itemIn, item);
                }
                item.t = t;
                item.value = value;
            }
        }

        /// <summary>
        /// Returns the first slot, in the dictionary's enumeration order, that lies on the same
        /// side of the center as the query and no farther from it, not the nearest such slot.
        /// Example: center 0 and Item1 at 10; a query of 15 gives Item1, while 5 (closer) and -15
        /// (other side) fall back to the center payload.
        /// </summary>
        public T GetItem(float value)
        {
            foreach (Items<T> item in itemsToData.Values)
            {
                float oldDif = center.value - item.value;
                float newDif = center.value - value;

                if ( System.Math.Abs(newDif) < System.Math.Abs(oldDif))
                {
                    continue;
                }

                if (System.Math.Sign(oldDif) != System.Math.Sign(newDif))
                    continue;

                return item.t;
            }
            return center.t;
        }

        public float GetValue(EnumItems itemIn)
        {
            if (itemIn == EnumItems.Center)
                return center.value;
            else
                if (itemsToData.ContainsKey(itemIn))
                    return itemsToData[itemIn].value;

            // A missing slot reads as 0, the same as a slot stored with value 0.
            return 0;
        }


    }
}
