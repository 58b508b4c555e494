/*
 * Shows a 2D matrix value as a modal grid of tiles bound through MatrixToShow. A right-click menu
 * offers a checkable "Barevne" item that toggles white-to-red shading by cell value. The
 * ViewerDataMatrix2D constructor does all the work and returns only when the dialog closes.
 * MatrixToShow builds one Tile per cell in row-major order and exposes Columns, Rows and Tiles to
 * the bound user control. Tile raises PropertyChanged so text and background changes reach the
 * view.
 */
using System;
using System.Windows.Media;
using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using System.Windows.Controls;
using EvtaDor.Graphics;
using EvtaDor.DialogsWPF;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace UniversalDataV3.Viewers
{
  public class ViewerDataMatrix2D
  {
    MatrixToShow matrixToShow = null;
    DataValueMatrix2DBase dataValueMatrix2DBase = null;

    //---------------------------------------
    public ViewerDataMatrix2D(DataValueMatrix2DBase dataValueMatrix2DBase)
    {
      this.dataValueMatrix2DBase = dataValueMatrix2DBase;
      DlgSimpleGrid dlgSimpleGrid = new DlgSimpleGrid();
      ViewerDataMatrix2DUC viewerDataMatrix2DUC = new ViewerDataMatrix2DUC();
      dlgSimpleGrid.GridMain.Children.Add(viewerDataMatrix2DUC);
      dlgSimpleGrid.Header =
         "DataValue: " + dataValueMatrix2DBase.DataValueType.ToString() +
         " / Name: " + dataValueMatrix2DBase.Name +
         " / Size: " + dataValueMatrix2DBase.SizeX.ToString() +
         "x" + dataValueMatrix2DBase.SizeY.ToString() +
         " /  Items: " + (dataValueMatrix2DBase.SizeX*dataValueMatrix2DBase.SizeY).ToString();

      matrixToShow = new MatrixToShow(dataValueMatrix2DBase, Colors.Red);
      // The user control binds to Columns, Rows and Tiles through this data context.
      viewerDataMatrix2DUC.DataContext = matrixToShow;
      ContextMenu cm = new ContextMenu();
      MenuItem miColor = new MenuItem() { Header = "Barevne", IsCheckable = true};
      miColor.Click += miClick;
      cm.Items.Add(miColor);
      // Each right-button press on the grid assigns the same menu, which WPF then opens.
      dlgSimpleGrid.GridMain.MouseRightButtonDown += (object sender, MouseButtonEventArgs e) => 
        { dlgSimpleGrid.GridMain.ContextMenu = cm; };
      dlgSimpleGrid.ShowDialog();
      // Detached only after the modal dialog has returned, so the item stays live while the window
      // is shown.
      miColor.Click -= miClick;
      dlgSimpleGrid.Close();
    }

    //---------------------------------------
    private void miClick(object sender, RoutedEventArgs e)
    {
      MenuItem menuItem = (MenuItem)sender;
      if(menuItem.IsChecked)
      {
        double min=double.MaxValue, max=double.MinValue;
        foreach(var tile in matrixToShow.tiles)
        {
          min = Math.Min(min, System.Convert.ToDouble(dataValueMatrix2DBase.GetValue(tile.posX, tile.posY)));
          max = Math.Max(max, System.Convert.ToDouble(dataValueMatrix2DBase.GetValue(tile.posX, tile.posY)));
        }
        // When all cells are equal, including a 1x1 matrix, it returns before dividing by a zero
        // range. The item stays checked but the colours are unchanged.
        if(min == max) 
        { return; }

        // Maps the range onto 0..255. With min 0 and max 255, koef is 1 and a cell of 100 gives r
        // = 100 and colour (255,155,155). The minimum stays white and the maximum comes out near
        // pure red.
        double koef = (max-min)/255  ;
        foreach(var tile in matrixToShow.tiles)
        {
          double val = System.Convert.ToDouble(dataValueMatrix2DBase.GetValue(tile.posX, tile.posY));
          byte r = (byte) ((val-min)/koef);
          tile.Background = new SolidColorBrush( System.Windows.Media.Color.FromRgb(255,(byte)(255-r),(byte)(255-r)));
        }
      }
      else
      {
        foreach(var tile in matrixToShow.tiles)
        {
          // Unchecking resets every tile to white, whatever shading it had.
          tile.Background = SolidColorBrushes.GetByColor(Colors.White);
        }
      }
    }
  }

  //---------------------------------------
  public class MatrixToShow
  {
    DataValueMatrix2DBase matrixBase = null;
    /// <summary>
    /// The public field and the Tiles property hand out the same collection; the click handler uses
    /// the field.
    /// </summary>
    public ObservableCollection<Tile> tiles = null;
    //---------------------------------------
    public MatrixToShow(DataValueMatrix2DBase matrixBase, Color color)
    {
      this.matrixBase = matrixBase;
      tiles = new ObservableCollection<Tile>();
      // Row-major order: cell (i, j) ends up at index j*SizeX + i, so in a 3x2 matrix cell (2,1)
      // is at index 5.
      for (int j = 0; j < matrixBase.SizeY; j++)
        for (int i = 0; i < matrixBase.SizeX; i++)
        {
          // Text is a snapshot of GetValue at build time; later changes to the matrix are not
          // shown.
          Tile tile = new Tile() { Text = matrixBase.GetValue(i, j).ToString(), posX = i, posY = j};
          tiles.Add(tile);
        }

    }
    //---------------------------------------
    public int Columns
    {
      get { return matrixBase.SizeX; }
    }
    public int Rows
    {
      get { return matrixBase.SizeY; }
    }
    public ObservableCollection<Tile> Tiles
    {
      get { return tiles; }
    }

  }

  //---------------------------------------
  //---------------------------------------
  public class Tile : INotifyPropertyChanged
  {
    /// <summary>
    /// The cell coordinates let the colouring pass read each tile's value back from the matrix.
    /// </summary>
    public int posX = 0, posY = 0;
    string text = string.Empty;
    public string Text
    {
      get { return text; }
      // Notifies on every assignment, even when the text is unchanged.
      set { text = value; this.Notify("Text"); }
    }
    Brush brushBackground=null;
    public Brush Background
    {
      get { return brushBackground; }
      set { brushBackground = value; this.Notify("Background"); }
    }
    public event PropertyChangedEventHandler PropertyChanged;
    public void Notify(string propName)
    {
      // With no subscribers, nothing is raised.
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }
  }
}
