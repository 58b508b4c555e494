using System.Windows;
using System.Windows.Controls;
using FrameworkClasses.GUI;

namespace FrameworkClasses.Common
{
    /// <summary>
    /// Třída pro povjšení obsluhy GUI hlavního Windows
    /// </summary>
    public class MainGUI
    {
        //--------------------------------------------------
        #region table of GUI Item table

        public UCPanelTotal panelTotal = null;
        /// <summary>
        /// Every reference here starts null; read one only after it has been assigned.
        /// </summary>
        public Grid GridRoot = null;               // GridRoot

        public UCPanelMain panelMain = null;       //  panelMain
        public UCPanelTaskControl panelTaskControl = null; //   panelTaskControl

        public Grid panelTaskSpaceGrid = null;      //  panelTaskSpaceGrid

        #endregion
    }
}
