using System;

using UniversalDataV3.Exceptions;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Item number value base class from class ItemAnyValueBase!
  /// </summary>
  public class ItemNumberValueBase : ItemAnyValueBase
  {
    /// <summary>
    /// Identificator of Number!
    /// </summary>
    private Int64 number = 0;
    
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberValueBase()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="number">identifier number!</param>
    public ItemNumberValueBase(Int64 number)
    { Number = number; }


    /// <summary>
    /// GetInstance method returnning instance of object from type!
    /// </summary>
    /// <param name="type">typ vysledneho objektu</param>
    /// <returns>ItemNumberValueBase instance!</returns>
    public static ItemNumberValueBase GetInstance(ConstantTypes.EnumDataValueType type)
    {
      // Maps each supported numbered data type to its concrete class. Every class listed must
      // derive from ItemNumberValueBase, because the result is cast to that type below.
      Type dnt = null;
      ItemNumberValueBase inst;

      switch(type)
      {
        case ConstantTypes.EnumDataValueType.ItemsNumberPrmBool:
          dnt = typeof(ItemNumberPrimitiveBool);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPrmByte:
          dnt = typeof(ItemNumberPrimitiveByte);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPrmInt32:
          dnt = typeof(ItemNumberPrimitiveInt32);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPrmInt64:
          dnt = typeof(ItemNumberPrimitiveInt64);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPrmDouble:
          dnt = typeof(ItemNumberPrimitiveDouble);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPrmString:
          dnt = typeof(ItemNumberPrimitiveString);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPnt3DInt32:
          dnt = typeof(ItemNumberPoint3DInt32);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPnt3DDouble:
          dnt = typeof(ItemNumberPoint3DDouble);
          break;
        // An unsupported type is reported to the user through a message dialog rather than by
        // throwing inside the switch.
        default:
          DataExceptions.MessageDialog("Typ: "+ type.ToString()+" neni podporvan\n[NumberAndValueBase.GetInstance]"
                                        ,"!!! ItemNumberValueBase - GetInstance() !!!");
          break;
      }

      // instance with datatype dnt which is based on ItemNumberValueBase
      inst = (ItemNumberValueBase)Activator.CreateInstance(dnt);
      // Each call creates a fresh instance through the parameterless constructor, so Number starts
      // at 0 and value starts at the default of T.
      return inst;
    }

    /// <summary>
    /// Xml seriazable public field Number!
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("T")]
    public Int64 Number
    {
        // Number is the numeric label written as XML attribute "T". It stays 0 unless a
        // constructor or the setter assigns it.
        set { number = value; }
        get { return number; }
    }


    /// <summary>
    /// value as Double!
    /// </summary>
    /// <param name="index">for T as sequence, for other is obsolation, default default = -1</param>
    /// <returns>double value</returns>
    public virtual double ValueAsDouble(Int32 index)
    {
        // A base item carries no value, so it reports 0. Typed subclasses override this and ignore
        // index.
        return 0d;
    }
  }
}
