using System;
using System.Collections.Generic;

namespace EvtaDor.Collections
{
    /// <summary>
    /// Draws the items of Source in random order, each once until Reload. With autoReload, Next
    /// reloads by itself when all items are drawn; without it, Next then returns default(T).
    /// </summary>
    public class RandomCollection<T>
    {
        static readonly Random random = new Random();
        readonly bool autoReload;
        List<T> source = new List<T>();
        readonly List<T> rest = new List<T>();

        public RandomCollection(bool autoReload)
        {
            this.autoReload = autoReload;
        }

        public List<T> Source
        {
            set
            {
                source = value ?? new List<T>();
                Reload();
            }
        }

        public bool HasNext { get { return rest.Count > 0; } }

        public void Reload()
        {
            rest.Clear();
            rest.AddRange(source);
        }

        public T Next()
        {
            if (rest.Count == 0 && autoReload) Reload();
            if (rest.Count == 0) return default(T);
            int index;
            lock (random) index = random.Next(rest.Count);
            T t = rest[index];
            rest.RemoveAt(index);
            return t;
        }
    }
}
