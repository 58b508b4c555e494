/*
 * Base for two-dimensional point data values: its constructors set the Point2D type flag, and
 * copying is handled by the base CopyTo.
 */
using System;
using System.Collections.Generic;
using static UniversalDataV3.Constants.ConstantTypes;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// 二维点数据项基类
    /// </summary>
    public abstract class DataValuePoint2DBase : DataValueExtBase
    {
        public DataValuePoint2DBase()
            : base(EnumDataValueType.Point2D)
        { }
        /// <summary>
        /// The Point2D flag is combined with valueType by bitwise OR, so it stays set whatever
        /// extra type is passed.
        /// </summary>
        public DataValuePoint2DBase(EnumDataValueType valueType, string name)
            : base(EnumDataValueType.Point2D | valueType, name)
        { }
        public DataValuePoint2DBase(DataValuePoint2DBase source)
        {
            // This runs the most-derived CopyTo override of source, so derived fields are copied
            // as well.
            source.CopyTo(this);
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
        }

    }
}
