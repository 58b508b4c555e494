/*
 * Caches one frozen SolidColorBrush per colour in a dictionary guarded by a lock, so calls from
 * any thread get the same read-only brush. SolidColorBrushes.GetByColor reads the same cache.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace EvtaDor.Graphics
{
    /// <summary>
    /// One frozen brush per colour, shared by every caller.
    /// </summary>
    public static class Brushes
    {
        static readonly Dictionary<Color, SolidColorBrush> brushes = new Dictionary<Color, SolidColorBrush>();

        public static SolidColorBrush GetSolidColorBrush(Color color)
        {
            lock (brushes)
            {
                SolidColorBrush brush;
                if (!brushes.TryGetValue(color, out brush))
                {
                    brush = new SolidColorBrush(color);
                    // A frozen brush cannot be changed and can be used on threads other than the
                    // one that created it.
                    brush.Freeze();
                    brushes[color] = brush;
                }
                return brush;
            }
        }
    }

    public static class SolidColorBrushes
    {
        public static SolidColorBrush GetByColor(Color color)
        {
            return Brushes.GetSolidColorBrush(color);
        }
    }
}
