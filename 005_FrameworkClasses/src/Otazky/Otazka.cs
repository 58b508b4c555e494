using System.Collections.Generic;
using UniversalStorageMainWIN;
using FrameworkClasses.ModuleBase;


namespace FrameworkClasses.Otazky
{
    //---------Items
    public class Otazka : ModuleItem
    {
        public int cislo = 0;
        /// <summary>
        /// The list keeps insertion order, and holds any item type through the shared base class.
        /// </summary>
        public List<OtazkaItemBase> items = new List<OtazkaItemBase>();

    }
    public class Process : ModuleItem
    {
        public string text = "Odeslat ke zpracování";
    }
    /// <summary>
    /// This empty base class lets text, radio, checkbox and input items share one list.
    /// </summary>
    public class OtazkaItemBase
    {

    }
    public class OtazkaItemText : OtazkaItemBase
    {
        /// <summary>
        /// Stays null until assigned, so code reading it must handle null.
        /// </summary>
        public string[] texts = null;
    }
    public class OtazkaItemRadio : OtazkaItemBase
    {
        public string group = null; // null = určuje to samo, pokud dám něco, spadají do jedné skupiny
        public string[] texts = null;
    }
    public class OtazkaItemCheck : OtazkaItemBase
    {
        public string group = null; // null = určuje to samo, pokud dám něco, spadají do jedné skupiny
        public string[] texts = null;
    }
    public class OtazkaItemTextBox : OtazkaItemBase
    {
        public string text = null; // text pod okno
        /// <summary>
        /// Defaults to one line, so an unset box is a single-line input.
        /// </summary>
        public int lines = 1;
    }

}
