/*
 * Holds one WPF slot's Border and Viewbox, its left or right side, row, flags and linked Item.
 */
using System.Windows.Controls;

namespace Module.Tasks.TaskQuestions
{
  public class Area
  {

    public int PosY = -1;
    public bool left = false;

 
    public Border borderPtr=null;

    public Viewbox viewPtr = null;

    public bool selected = false;

    public bool ok = false;

    public Item item = null;
  }
}
