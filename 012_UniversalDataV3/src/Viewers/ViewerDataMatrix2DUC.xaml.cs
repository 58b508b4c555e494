using System.Windows;
using System.Windows.Controls;

using UniversalDataV3.Values;
using UniversalDataV3.Viewers;

namespace UniversalDataV3.Viewers
{
    /// <summary>
    /// Interaction logic for ViewerDataMatrix2DUC.xaml
    /// </summary>
    public partial class ViewerDataMatrix2DUC : UserControl
    {
        #region Constructors

        public ViewerDataMatrix2DUC()
        {
            // The markup shows the tiles of the MatrixToShow set as DataContext.
            InitializeComponent();
        }

        #endregion
    }
}
