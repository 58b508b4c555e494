using System.Windows;
using System.Windows.Controls;

namespace EvtaDor.DialogsWPF
{
    /// <summary>
    /// A window holding one DataGrid that the caller sets up.
    /// </summary>
    public class DlgSimpleDataGrid : Window
    {
        public DataGrid DG { get; } = new DataGrid();

        public DlgSimpleDataGrid()
        {
            Content = DG;
        }
    }
}
