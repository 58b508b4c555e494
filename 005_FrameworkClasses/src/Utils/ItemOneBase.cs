/*
 * Minimal item wrapping one OneItemData; Reset forwards to it and throws while Data is null.
 */
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using EvtaDor;
using EvtaDor.Graphics;
using EvtaDor.Delegates;


namespace FrameworkClasses.Utils
{
    public class ItemOneBase : IOneItem
    {
		OneItemData                 _data;
        public OneItemData Data     { get { return this._data; } set { this._data = value; } }


		public virtual void		Reset()
		{
			Data.Reset();
		}
    }
}
