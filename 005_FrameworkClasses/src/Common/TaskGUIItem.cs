/*
 * Groups the WPF objects and settings for one task GUI item: its number and kind, a height, an
 * optional grid, canvas, control or 3D viewport, and a parameter. Every object reference starts
 * null.
 */
using System.Windows;
using System.Windows.Controls;
using FrameworkClasses.GUI;
using static FrameworkClasses.Common.MainParamsBase;
using static FrameworkClasses.Module.ModuleItems; // EnumGroupsRows;

namespace FrameworkClasses.Common
{
    public class TaskGUIItem
    {
        //--------------------------------------------------

        public EnumNumber number = EnumNumber.None;

        public EnumGUIItem guiItem = EnumGUIItem.None;

        /// <summary>
        /// int.MaxValue stays as the height until a real value is assigned.
        /// </summary>
        public int height = int.MaxValue;


        public Grid grid = null;

        public Canvas canvas = null;

        public FrameworkElement control = null;

        public EnumGUIItemsParams param = EnumGUIItemsParams.None;

        public System.Windows.Controls.Viewport3D viewport3D = null;
    }
}
