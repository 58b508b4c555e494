/*
 * Wraps one DataValueExtBase as a node in a tree of data levels, such as root, patient, visit,
 * measure, device, data set, list, items and leaf value. Type maps the wrapped value's DataType to
 * an EnumType flag each time it is read. The linking, file, database, event and property members
 * are virtual defaults that return 0, null or empty, or do nothing, for a derived class to
 * override. The node's parent, child list and child counters are protected fields that derived
 * classes share.
 */
using System;
using System.Collections.Generic;
using UniversalDataV3.Constants;
using UniversalDataV3.DataStore;
using UniversalDataV3.Values;

namespace UniversalDataV3.Node
{
    public class DataNodeBase
    {
        public EnumType Type
        {
            get
            {
                // A node with no value reports None, which has the same value (0) as RootData,
                // Undefined and BeforeMin.
                if (dataValue == null) return EnumType.None;
                switch (dataValue.DataType)
                {
                    case ConstantTypes.EnumDataValueType.Root:
                        return EnumType.Root;
                    case ConstantTypes.EnumDataValueType.Patient:
                        return EnumType.Patient;
                    case ConstantTypes.EnumDataValueType.Visit:
                        return EnumType.Visit;
                    case ConstantTypes.EnumDataValueType.Measure:
                        return EnumType.Measure;
                    case ConstantTypes.EnumDataValueType.Device:
                        return EnumType.Device;
                    case ConstantTypes.EnumDataValueType.DataSet:
                        return EnumType.DataSet;
                    case ConstantTypes.EnumDataValueType.DataList:
                        return EnumType.DataList;
                    case ConstantTypes.EnumDataValueType.Items:
                        return EnumType.Items;
                    // Any data-value type not listed above falls to the leaf level, Value.
                    default:
                        return EnumType.Value;
                }
            }
        }
        #region 内容
        public DataNodeBase()
        {

        }
        /// <summary>
        /// Type reads this field on every access, so setting Value changes the reported type at
        /// once.
        /// </summary>
        protected DataValueExtBase dataValue = null;
        public virtual DataValueExtBase Value { get => dataValue; set => dataValue = value; }
        #endregion
        #region 链接
        /// <summary>
        /// Defaults for a childless node: counts are 0, additions and lookups return null, and
        /// removals do nothing. Callers must check for null unless a derived class overrides these.
        /// </summary>
        public virtual uint ChildrenCount() { return 0; }
        public virtual DataNodeBase AddChild(DataValueExtBase dataValueChild, EnumAddChildType typeIn, ushort index = 0) { return null; }
        public virtual DataNodeBase AddChild(DataValueExtBase dataValueChild, ushort index = 0) { return null; }
        public virtual DataNodeBase GetChild(ushort number) { return null; }
        public virtual DataNodeBase[] GetChildren() { return null; }
        public virtual DataNodeBase CreateChild(EnumAddChildType typeIn) { return null; }
        public virtual void RemoveChild(DataNodeBase dataValueChild) { }
        public virtual void RemoveChildAll() { }
        public virtual uint CountToDown() { return 0; }
        /// <summary>
        /// Parent is a plain stored reference; nothing here keeps it in step with the parent's
        /// children list.
        /// </summary>
        protected DataNodeBase parent = null;
        public virtual DataNodeBase Parent { get => parent; set => parent = value; }
        /// <summary>
        /// 子项数量。
        /// </summary>
        protected uint chidrenCount = uint.MaxValue;
        /// <summary>
        /// 子项目最大序号值。子节点编号的最小值为 0；
        /// </summary>
        protected uint chidrenNumberMax = uint.MaxValue;

        /// <summary>
        /// Starts as null, not as an empty list.
        /// </summary>
        protected List<DataNodeBase> children = null;
        /// <summary>
        /// Each level is its own bit, so levels can be combined with | and tested with &amp;. All
        /// is 1+2+4+...+256 = 511. The aliases reuse existing bits, so High equals Patient and the
        /// two cannot be told apart.
        /// </summary>
        [Flags]
        public enum EnumType : uint
        {
            None = 0,
            Root = 1,
            Patient = 2,
            Visit = 4,
            Measure = 8,
            Device = 16,
            DataSet = 32,
            DataList = 64,
            Items = 128,
            Value = 256,
            All = Root | Patient | Visit | Measure | Device | DataSet | DataList | Items | Value,
            // other names of the same levels
            High = Patient, Middle = Measure, Low = Value, Data = Device, Program = Device, ReportResult = Device,
            Set = DataSet, Full = All, RootData = None, Undefined = None, BeforeMin = None
        }
        /// <summary>
        /// These are bit flags, so one request can combine options, e.g. WithSubItems |
        /// AddToChildren = 2 | 8 = 10.
        /// </summary>
        [Flags]
        public enum EnumAddChildType
        {
            None = 0,
            WithoutNode = 1,
            WithSubItems = 2,
            OnlyThis = 4,
            AddToChildren = 8,
            UpdateChildParents = 16,
            Condition = 32,
            ForComments = 64,
            RealChild = 128

        }


        #endregion



        #region 行为
        #region 文件读写
        /// <summary>
        /// The save and load hooks do nothing on the base node.
        /// </summary>
        public virtual void Save() { }
        public virtual void Load() { }
        #endregion
        #region 数据库读写
        public virtual void Update() { }
        public virtual void Delete() { }
        #endregion
        #region 事件
        /// <summary>
        /// Writes are discarded, so reads always give false and 0.
        /// </summary>
        public virtual bool Stop { get => false; set { } }
        public virtual int Step { get => 0; set { } }
        /// <summary>
        /// Handlers passed to add are not stored, so subscribing to a base node never gives
        /// progress callbacks.
        /// </summary>
        public virtual event DelegateEventProgress OnEventProgress
        {
            add
            {
            }

            remove
            {
            }
        }
        #endregion


        #endregion



        #region 属性
        /// <summary>
        /// The base node reports 0 items and an empty Info string.
        /// </summary>
        public virtual int Items { get => 0; }
        public virtual string Info { get => string.Empty; }
        #endregion

    }
}
