/*
 * Plain holder of border, corner, brush and padding settings with no behaviour; OneItemData
 * reaches it through GraphicsLocal to read and write its brushes.
 */
using System.Windows;
using System.Windows.Media;
using EvtaDor;
using EvtaDor.Graphics;
using EvtaDor.Delegates;


namespace FrameworkClasses.Utils
{
	public class GraphicsData
	{
		public Thickness                        BorderThickness;
        public CornerRadius                     BorderCornerRadius;
        public Brush                            BorderBrush = null;
        public Brush                            BackgroundBrushNormal = null;
        public Brush                            BackgroundBrushFront = null;
        public Brush                            BackgroundBrushBack = null;
        public Brush                            ForegroundBrush = null;
        public int                              padding = 0;
	}
}
