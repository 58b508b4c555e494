/*
 * Plain data classes describing the layout of a module group. Each item carries a required user
 * type and an enabled state from ModuleItemPermit, with defaults None and Hide. A ModuleGroup
 * holds an ordered list of items. The item subclasses add fields for text, block markers, images
 * and lines, each with default sizes and colours.
 */
using System.Collections.Generic;
using System.Windows.Media;
using FrameworkClasses.Common;

namespace FrameworkClasses.ModuleBase
{
    public class ModuleItemPermit
    {
        public FrameworkConstsBase.EnumUserType requestUserType = FrameworkConstsBase.EnumUserType.None;
        public FrameworkConstsBase.EnumTaskEnabled enabled = FrameworkConstsBase.EnumTaskEnabled.Hide;
    }

    public class ModuleGroup : ModuleItemPermit
    {
        public string name = string.Empty;
        public List<ModuleItem> items = new List<ModuleItem>(); 
    }

    public class ModuleItem : ModuleItemPermit
    {
        /// <summary>
        /// A flag carried on every item alongside its permit settings.
        /// </summary>
        public bool spaceAfter = false;
    }

    public class ModuleItemText : ModuleItem
    {
        public string[] texts = null;
        /// <summary>
        /// Defaults to a 20-point black font when not set.
        /// </summary>
        public int fontSize = 20;
        public Color color = Colors.Black;
    }

    public class ModuleItemBlock : ModuleItem
    {
        /// <summary>
        /// BeginVer and BeginHor open a block and End closes one; None is the default.
        /// </summary>
        public enum EnumBlock { None = 0, BeginVer = 1, BeginHor = 2, End = 3 }

        public EnumBlock block = EnumBlock.None;
    }

    public class ModuleItemImage : ModuleItem
    {
        public string[] names = null;
        /// <summary>
        /// Images default to 320 by 240.
        /// </summary>
        public int width = 320;
        public int height = 240;
    }

    public class ModuleItemLine : ModuleItem
    {
        /// <summary>
        /// Lines default to a width of 100 and a stroke thickness of 5.
        /// </summary>
        public int width = 100;
        public int StrokeThickness = 5;

        public Color color = Colors.Black;
    }
}
