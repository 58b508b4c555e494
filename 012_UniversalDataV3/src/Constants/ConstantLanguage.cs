/*
 * Translates data-value type tags and item keys into Czech display labels using two static lookup
 * tables. A key missing from a table comes back as its enum name or as the key string itself, so a
 * caller always gets a printable label.
 */
using System;
using System.Collections.Generic;

namespace UniversalDataV3.Constants
{
  public class ConstantLanguage
  {
    static Dictionary<ConstantTypes.EnumDataValueType, string> dataValueTypeToString =
      new Dictionary<ConstantTypes.EnumDataValueType, string>()
      {
        { ConstantTypes.EnumDataValueType.PatientInfo,"Pacient"},
        { ConstantTypes.EnumDataValueType.DeviceInfo,"Zařízení"},
        { ConstantTypes.EnumDataValueType.DataSetInfo,"Sada dat"},
        { ConstantTypes.EnumDataValueType.DataListInfo,"List dat"},

      };

    /// <summary>
    /// A collection initializer throws on a duplicate key when the class is first used, so each
    /// ConstantItems constant listed here must hold a distinct string even where two keys share a
    /// label such as "Jméno".
    /// </summary>
    static Dictionary<string, string> itemsToString =
      new Dictionary<string, string>()
      {
        { "Basic", "Základní"},
        { ConstantItems.Patient.InfoGroups.BasicItems.NameFirst , "Jméno"},
        { ConstantItems.Patient.InfoGroups.BasicItems.FirstName, "Jméno"},
        { ConstantItems.Patient.InfoGroups.BasicItems.NameLast, "Příjmení"},
        { ConstantItems.Patient.InfoGroups.BasicItems.LastName, "Příjmení"},
        { ConstantItems.Patient.InfoGroups.BasicItems.Ident, "Datum narození"},
        { ConstantItems.Patient.InfoGroups.BasicItems.Note, "Poznámka"},
        { "Name", "Název" },
        { "DateTime", "Datum / čas" },
        { "Setup", "Nastavení" },

        
      };

    //---------
    public static string DataValueTypeToString(ConstantTypes.EnumDataValueType dataValueType, bool translate=true)
    {
      // A type with no entry falls back to its enum name, so a Byte tag returns the text "Byte".
      if(!dataValueTypeToString.ContainsKey(dataValueType))
        {return dataValueType.ToString();}
      return dataValueTypeToString[dataValueType];
    }
    //---------
    public static string ItemToString(string itemStr, bool translate=true)
    {
      // An unknown key is returned unchanged, so "Foo" yields "Foo" and "Setup" yields
      // "Nastavení".
      if (!itemsToString.ContainsKey(itemStr))
      { return itemStr; }
      return itemsToString[itemStr];
    }
    //---------
  }
}
