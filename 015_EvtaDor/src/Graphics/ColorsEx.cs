/*
 * Holds a fully transparent color whose RGB channels are black.
 */
using System.Windows.Media;

namespace EvtaDor.Graphics
{
    public static class ColorsEx
    {

        public static Color BlackTransparent =  Color.FromArgb(0,0,0,0);

    }
}
