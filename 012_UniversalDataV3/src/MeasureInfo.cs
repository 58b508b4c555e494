/*
 * Builds display strings for a patient record. Opravy reads the first and last names from the
 * patient's basic info group: it tries one item key, then a second key, and returns null when
 * neither gives a string. MeasureInfo.Set uses those helpers to fill its name fields and then
 * builds labelled patient, ident and comment strings. ToStringHeader joins these into one line,
 * and ToStringFileName gives the name part alone.
 */
using System;

namespace UniversalDataV3
{
  public static class Opravy
  {
    public static string GetNameFirst(UniversalDataV3.InfGroups.InfoGroup infoGroupBasic)
    {
      string result = null;
      UniversalDataV3.Values.DataValuePrimitiveString dataString = null;
      // Any exception is swallowed so the second key still gets tried; examples are a null group
      // or an item of another type that fails the cast in Get<T>.
      try
      {
        dataString = infoGroupBasic.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.NameFirst);
        if (dataString != null)
        {
          result = dataString.Value;
        }
      }
      catch
      {
      }
      // Only a null result falls through. A non-null value found under the first key is kept, even
      // an empty one.
      if (result == null)
      {
        try
        {
          dataString = infoGroupBasic.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.FirstName);
          if (dataString != null)
          {
            result = dataString.Value;
          }
        }
        catch
        {
        }
      }
      return result;
    }
    public static string GetNameLast(UniversalDataV3.InfGroups.InfoGroup infoGroupBasic)
    {
      string result = null;
      UniversalDataV3.Values.DataValuePrimitiveString dataString = null;
      try
      {
        dataString = infoGroupBasic.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.NameLast);
        if (dataString != null)
        {
          result = dataString.Value;
        }
      }
      catch
      {
      }
      if (result == null)
      {
        try
        {
          dataString = infoGroupBasic.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.LastName);
          if (dataString != null)
          {
            result = dataString.Value;
          }
          result = infoGroupBasic.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.LastName).Value;
        }
        catch
        {
        }
      }
      return result;
    }
  }

  public class MeasureInfo
  {
    public string nameFirst = string.Empty;
    public string nameLast = string.Empty;
    public string patientStr = string.Empty;
    public string identStr = string.Empty;
    public string dateTimeStr = string.Empty;
    public string commentStr = string.Empty;

    public void Set(UniversalDataV3.ValuesInfos.DataValueInfoPatient dataValueInfoPatient)
    {
      if (dataValueInfoPatient == null)
      {
        // A null patient leaves every field at its previous value.
        return;
      }
      UniversalDataV3.InfGroups.InfoGroup infoGroup = dataValueInfoPatient.InfoGroups.Get(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic);
      nameFirst = Opravy.GetNameFirst(infoGroup);
      nameLast = Opravy.GetNameLast(infoGroup);

      patientStr = "Pacient: " + ToStringFileName();
      // Ident and Note may be missing; a missing item leaves only the label in the string.
      identStr = "Ident: " + infoGroup.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.Ident)?.Value;
      commentStr = "Poznamka: " + infoGroup.Items.Get<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.Note)?.Value;
    }
    public void Set(UniversalDataV3.ValuesInfos.DataValueInfoPatient dataValueInfoPatient, DateTime dateTime)
    {
      Set(dataValueInfoPatient);

      // Only this overload sets dateTimeStr, and ToStringHeader does not use it.
      dateTimeStr = "Datum / Cas: " + dateTime.ToString();
    }
    public string ToStringHeader()
    {
      // This stays true until Set runs, because Set always gives patientStr its label.
      if (patientStr == string.Empty)
      {
        return "---";
      }
      return (patientStr + " , " + identStr + ", " + commentStr);
    }
    public string ToStringFileName()
    {
      if (string.IsNullOrEmpty(nameFirst) && (string.IsNullOrEmpty(nameLast)))
      {
        return "---";
      }

      // The last name comes first. When only the first name is present, the missing part adds
      // nothing and the result starts with a space.
      return (nameLast + " " + nameFirst);
    }
  }
}
