/*
 * Base for item containers: its three virtual hooks do nothing here, and OneItemData calls them
 * whenever one of its properties changes, so a subclass that overrides them does the actual
 * redrawing. The two static spans are zero durations.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using EvtaDor;
using EvtaDor.Graphics;
using EvtaDor.Delegates;


namespace FrameworkClasses.Utils
{
    public class ItemMatrixBase
    {
        public static TimeSpan TimeStartZero = TimeSpan.FromMilliseconds(0.0);
        public static TimeSpan TimeStepZero = TimeSpan.FromMilliseconds(0.0);


        public virtual void ShowOrUpdate(OneItemData oneItemData, EnumToChange toChange)
        { }

        public virtual void ShowOrUpdateAll(EnumToChange toChange)
        { }

        public virtual void OrientationInternal(IOneItem iOneItem, EnumOrientation orientation, DalegatesUniversal.DelegateUniversalVoidToVoid done = null)
        { }
    }
}
