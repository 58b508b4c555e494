/*
 * Keeps a window's position and size as four integer XML attributes and copies them to and from
 * WinForms forms and WPF windows. A zero in any field marks the record as unset, so the SetValues
 * overloads apply nothing until GetValues has stored real numbers. TestToScreen clears a record
 * that would fall off the screen.
 */
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace EvtaDor.Setup
{
    public class SetupDialogPosition
    {
        [XmlAttribute("PosX")]
        public int posX = 0;
        [XmlAttribute("PosY")]
        public int posY = 0;
        [XmlAttribute("SizeX")]
        public int sizeX = 0;
        [XmlAttribute("SizeY")]
        public int sizeY = 0;

        public void SetValues(System.Windows.Forms.Form form)
        {
            if (form == null)
                return;

            // A saved position of exactly 0 on either axis also counts as unset, so such a form
            // keeps its default placement.
            if (posX == 0 || posY == 0 || sizeX == 0 || sizeY == 0)
                return;

            form.Left = posX;
            form.Top = posY;
            form.Width = sizeX;
            form.Height = sizeY;
        }

        public void GetValues(System.Windows.Forms.Form form)
        {
            if (form == null)
                return;

            posX = form.Left;
            posY = form.Top;
            sizeX = form.Width;
            sizeY = form.Height;
        }

        public void SetValues(System.Windows.Window window)
        {
            if (window == null)
                return;

            if (posX == 0 || posY == 0 || sizeX == 0 || sizeY == 0)
                return;

            window.Left = posX;
            window.Top = posY;
            window.Width = sizeX;
            window.Height = sizeY;
        }

        /// <summary>
        /// Example: posX 1800, sizeX 300 and maxX 1920 give 2100 &gt; 1920, so all four fields drop
        /// to zero and the next SetValues call leaves the window where it is.
        /// </summary>
        public void TestToScreen(int maxX, int maxY)
        {
            if(posX < 0 || (posX + sizeX) > maxX)
            {
                posX = posY = sizeX = sizeY = 0;
                return;
            }
            if(posY < 0 || (posY + sizeY) > maxY)
            {
                posX = posY = sizeX = sizeY = 0;
                return;
            }
        }

        public void GetValues(System.Windows.Window window)
        {
            if (window == null)
                return;

            posX = (int)window.Left;
            posY = (int)window.Top;
            // ActualWidth and ActualHeight are the rendered size, and the cast truncates them
            // toward zero.
            sizeX = (int)window.ActualWidth;
            sizeY = (int)window.ActualHeight;
        }

        public bool IsTheSame(System.Windows.Window window)
        {
            return ((posX == window.Left) && (posY == window.Top) && (sizeX == window.ActualWidth) && (sizeY == window.ActualHeight));
        }

        public bool IsValid
        {
            get
            {
                // Only sizes above 50 on both axes count; the position is not checked.
                return (sizeX > 50) && (sizeY > 50);
            }
        }
    }
}
