using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EvtaDor;
using EvtaDor.Graphics;
using FrameworkClasses.Common;
using FrameworkClasses.Utils;
using EvtaDor.Time;
using FrameworkClasses.ModuleBase;


namespace FrameworkClasses.TaskBase
{
    public class TaskConstants
    {
        public const int TimerDefautSpeed = 300;

        /// <summary>
        /// task action same as user pressed buttons
        /// </summary>
        public enum EnumTaskAction
        {
            /// <summary>
            /// no action
            /// </summary>
            None,

            /// <summary>
            /// create internaly
            /// </summary>
            IntNew,

            /// <summary>
            /// start by user
            /// </summary>
            UsrStart,

            /// <summary>
            /// start internally
            /// </summary>
            IntStart,

            /// <summary>
            /// next by user
            /// </summary>
            UsrNext,
            IntNext,

            /// <summary>
            /// stop by user
            /// </summary>
            UsrStop,
            IntStop,
            IntFinish,

            /// <summary>
            /// user or data
            /// </summary>
            IntData,

            ExtReturn,
        }



        /// <summary>
        /// task action same as user pressed buttons
        /// </summary>
        public enum EnumTaskActionExtra
        {
            None,
            Skip,
            CameraExternal,
            Help,
            LayoutUpdated
        }


        /// <summary>
        /// action on return
        /// </summary>
        public enum EnumTaskOnReturn : uint
        {
            None,
            ToNew,
            ToStart,
            ToNext,
            ToStop,
            ToFinish,
            /// <summary>
            /// ToMask keeps the low byte, where the None..ToFinish target sits; higher bits such as
            /// OK are flags added on top, so mask before comparing the target.
            /// </summary>
            ToMask = 0xff,

            /// <summary>
            /// OK lies above ToMask, so it can be combined with any target without changing it,
            /// e.g. ToNext | OK gives 0x00010003.
            /// </summary>
            OK = 0x00010000,
        }



        public enum EnumTaskState
        {
            None,
            Create,
            Load,
            Init,
            Ready,
            Run,
            Stop,
            Finish,
            Close
        }



        public enum EnumControlAction
        {
            None,
            Minus,
            Plus
        }



        public enum EnumLevelChange
        {
            None,
            Up,
            Down
        }



        /// <summary>
        /// Values are single bits so several default info items can be combined, e.g. State | Time
        /// gives 0x09.
        /// </summary>
        [Flags]
        public enum EnumInfoItemDefault
        {
            None,
            State = 0x01,
            Level = 0x02,
            Score = 0x04,
            Time = 0x08
        }



        [Flags]
        public enum EnumConfigurationEnable
        {
            None = 0,
            Adaptation = 0x01
        }
    }


    public class TaskParamsBase
    {
        public object paramSimple = null;

        [Flags]
        public enum EnumSettings
        {
            None,
            DataSend = 0x0001,
        }
        public EnumSettings moduleServer = EnumSettings.None;

        public TaskParamsBase()
        {}

        public TaskParamsBase(object taskParamIn)
        {
            this.paramSimple = taskParamIn;
        }
    }


    public class InfoItemGener<T> : InfoItemBase
    {
        public T Value = default(T);
        public DelegateValueAsSpecial delegateValueAsSpecial = null;


        /// <summary>
        /// A null Value (reference type or nullable) shows as "---"; for value types like TimeSpan
        /// the check never matches and the default value is formatted.
        /// </summary>
        public override string ValueAsStringInt
        {
            get
            {
                if (this.Value == null)
                    return "---";

                // When a special formatter is set it replaces ToString entirely.
                return ((delegateValueAsSpecial == null) ? Value.ToString() : delegateValueAsSpecial(Value));
            }
        }

        public delegate string DelegateValueAsSpecial(T t);



        /// <summary>
        /// Clear resets to default(T), which for reference types brings back the "---" display.
        /// </summary>
        public override void Clear()
        {
            this.Value = default(T);
        }
    }


    public class InfoItemIntFromInt : InfoItemBase
    {
        public int Value = 0;
        public int ValueMax = 0;

        public override string ValueAsStringInt
        {
            // Shows value against maximum, e.g. Value 3 and ValueMax 10 give "3 z 10".
            get { return Value.ToString() + " z " + ValueMax.ToString(); }
        }
    }


    public class InfoItemEnumToString<T> : InfoItemBase
    {
        public Dictionary<T, string> keysValues = new Dictionary<T, string>();
        public T Value = default(T);

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each value can be registered only once.
        /// </summary>
        public void Add(T t, string str)
        {
            this.keysValues.Add(t, str);
        }

        public override string ValueAsStringInt
        {
            // Throws KeyNotFoundException when Value has no entry added through Add, including the
            // default(T) value before any assignment.
            get { return keysValues[this.Value].ToString(); }
        }
    }


    public class InfoItemDouble : InfoItemBase
    {
        public double Value = 0.0;
        public int DesDigits = 1;

        public override string ValueAsStringInt
        {
            // DesDigits sets the fixed-point digits, e.g. 2.456 with 1 gives "2.5" (culture
            // decides the separator).
            get { return Value.ToString("F" + DesDigits); }
        }
    }


    public class InfoItemDoubleAzPercent : InfoItemBase
    {
        public double value = 0;

        public override string ValueAsStringInt
        {
            // The cast truncates toward zero, so 0.999 shows "99%" and -0.005 shows "0%".
            get { return ((int)(this.value * 100)).ToString() + "%"; }
        }
    }


    /// <summary>
    /// Value range is 1..valueMax; the display is a ratio "1:value", e.g. value 4 shows "1:4".
    /// </summary>
    public class InfoItemOneToX : InfoItemGener<TimeSpan>
    {
        public int value = 1;
        public int valueMax = 10;
        public bool OverflowYes = true;

        public override string ValueAsStringInt
        {
            get { return "1:" + this.value.ToString(); }
        }

        /// <summary>
        /// At valueMax, Plus wraps to 1 when OverflowYes is set, otherwise stays at valueMax.
        /// </summary>
        public void Plus()
        {
            if (this.value < this.valueMax)
                this.value++;
            else
                if (this.OverflowYes)
                    this.value = 1;
        }

        /// <summary>
        /// At 1, Minus wraps to valueMax when OverflowYes is set, otherwise stays at 1.
        /// </summary>
        public void Minus()
        {
            if (this.value > 1)
                this.value--;
            else
                if (this.OverflowYes)
                    this.value = this.valueMax;
        }
    }


    public class InfoItemTime : InfoItemGener<TimeSpan>
    {
        public override string ValueAsStringInt
        {
            get { return TimeUtil01.TimeToStringMinSec(Value); }
        }
    }



    public class InfoItemTimeNew : InfoItemGener<TimeSpan>
    {
        [Flags]
        public enum EnumItems
        {
            None = 0x00,
            Hours = 0x01,
            Minutes = 0x02,
            Seconds = 0x04,
            All = 0x07
        }
        public EnumItems items = EnumItems.All;


        /// <summary>
        /// Only selected parts are shown, each two-digit with its unit, e.g. 1h 5m 7s with All
        /// gives "01h05m07s". Hours excludes whole days, so 25 hours shows "01h"; None gives an
        /// empty string.
        /// </summary>
        public override string ValueAsStringInt
        {
            get
            {
                return
                (((this.items & EnumItems.Hours) == 0) ? "" : this.Value.Hours.ToString("D2") + "h") +
                (((this.items & EnumItems.Minutes) == 0) ? "" : this.Value.Minutes.ToString("D2") + "m") +
                (((this.items & EnumItems.Seconds) == 0) ? "" : this.Value.Seconds.ToString("D2") + "s");
            }
        }
    }



    public class TaskSetupBase
    {
        [XmlElement("AdaptationYes")]
        public bool adaptationYes = true;

        [XmlElement("AdaptationLevel")]
        public int adaptationLevel = 5;
    }
}
