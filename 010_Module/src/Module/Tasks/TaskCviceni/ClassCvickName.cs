/*
 * Holds one text value behind a read-write Text property; the class has no other state or
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.Windows.Threading;

using EvtaDor.Graphics;
using EvtaDor.Others;

using Module.Tasks.TaskCviceni;

using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;


namespace Module.Tasks.TaskCviceni
{
    public class ClassCvickName
    {
        string text;

        /// <summary>
        /// Get and set pass straight through to the text field, so the value starts as null until
        /// something assigns it.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public ClassCvickName()
        {
        }

    }

 }
