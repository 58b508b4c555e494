/*
 * Records one device measurement as a sequence of data sets, and each set holds one list for every
 * registered list name. The usual order is to construct with a device name and list names, call
 * Start to create an empty device, call AddSet for each new set, and then add values with
 * AddValueToList, which writes into the lists of the current set through the name-to-list map.
 * FromDevice instead adopts an existing device and selects its first set for reading. setActual,
 * measureActual and listNamesToLists together track the current set and must be moved together,
 * which AddSet, ActualSet and RemoveLastSet do. Most lookup and add helpers turn exceptions into a
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace UniversalDataV3.Measure
{
  public class MeasureData
  {
    protected string deviceName = string.Empty;
    protected UniversalDataV3.ValuesInfos.DataValueInfoDevice device = null;
    public bool Finished
    {
      get
      {
        return finished;
      }
      set
      {
        finished = value;
      }
    }
    public int Count
    {
      get
      {
        return measureCount;
      }
      set
      {
        measureCount = value;
      }
    }
    /// <summary>
    /// Compares the position with Count, the expected number of sets (default 1), not with
    /// MeasureCount. After one AddSet on a fresh instance measureActual is 1, so with the default
    /// Count this returns false.
    /// </summary>
    public bool HesNext
    {
      get
      {
        return (measureActual < measureCount);
      }
    }
    protected UniversalDataV3.ValuesInfos.DataValueInfoSet setActual = null;
    /// <summary>
    /// Maps each registered list name to that list in the current set; entries stay null until
    /// AddSet or ActualSet fills them.
    /// </summary>
    protected Dictionary<string, UniversalDataV3.ValuesInfos.DataValueInfoList> listNamesToLists = new Dictionary<string, UniversalDataV3.ValuesInfos.DataValueInfoList>();

    public int MeasureActual
    {
      get
      {
        return measureActual;
      }
    }

    /// <summary>
    /// Reads the device's set count, so it throws NullReferenceException before Start or
    /// FromDevice. Count is a separate value that callers set.
    /// </summary>
    public int MeasureCount
    {
      get
      {
        return device.Items.Count;
      }
    }

    protected int measureActual = 0;
    protected int measureCount = 1;

    public DateTime timeStart = DateTime.Now;

    protected bool finished = false;

    public UniversalDataV3.PersonalInfo.UserInfo userInfo = null;
    public UniversalDataV3.PersonalInfo.SupVisionInfo supVision = null;

    #region || constructors ||
    public MeasureData()
    {
    }
    public MeasureData(string deviceName)
    {
      this.deviceName = deviceName;
    }
    public MeasureData(string deviceName, params string[] dataListNames)
    {
      this.deviceName = deviceName;
      AddListNames(dataListNames);
    }
    #endregion

    public void FromDevice(UniversalDataV3.ValuesInfos.DataValueInfoDevice deviceIn)
    {
      device = deviceIn;
      deviceName = deviceIn.Name;
      Finished = true;
      measureActual = 0;
      setActual = ActualSet(0);
    }
    public void AddListNames(params string[] listNames)
    {
      // Dictionary.Add throws ArgumentException for a name that is already registered, including a
      // name repeated within one call; a null array is ignored.
      if (listNames != null)
        listNames.ToList().ForEach(listName => listNamesToLists.Add(listName, null));
    }

    public void ClearListNames()
    {
      listNamesToLists.Clear();
    }

    public void Start()
    {
      // The new device starts empty, but measureActual and the list map keep their previous values
      // until the next AddSet.
      device = new UniversalDataV3.ValuesInfos.DataValueInfoDevice(deviceName);
      device.DateTime = DateTime.Now;
      Finished = false;
    }
    public void End()
    {
    }

    /// <summary>
    /// Clears only the personal info and leaves the device and the current set; DataReset below
    /// does the opposite.
    /// </summary>
    public void Reset()
    {
      finished = false;
      userInfo = null;
      supVision = null;
    }
    public void DataReset()
    {
      finished = false;
      device = null;
    }

    #region || TimeStart ||
    public DateTime TimeStart
    {
      get
      {
        return timeStart;
      }
      set
      {
        timeStart = value;
      }
    }
    #endregion

    #region || Device ||
    
    public UniversalDataV3.ValuesInfos.DataValueInfoDevice Device
    {
      get
      {
        return device;
      }
    }
    public void DeviceAddInfoGroupItem(string infoGroupName, UniversalDataV3.Values.DataValueExtBase dataValueExtBase)
    {
      // Needs a device from Start or FromDevice. The group is created on first use, and a repeated
      // name reuses the existing group.
      UniversalDataV3.InfGroups.InfoGroup infoGroup = device.InfoGroups.GetOrCreate(infoGroupName);
      infoGroup.Items.Add(dataValueExtBase);
    }
    public T DeviceAddInfoGroupItem<T>(string infoGroupName, string dataValueName) where T : UniversalDataV3.Values.DataValueExtBase, new()
    {
      UniversalDataV3.InfGroups.InfoGroup infoGroup = device.InfoGroups.GetOrCreate(infoGroupName);
      return infoGroup.Items.GetOrCreate<T>(dataValueName);
    }
    #endregion

    #region || Set || 
    public UniversalDataV3.ValuesInfos.DataValueInfoSet AddSet(string ident)
    {
      setActual = device.Items.Add(new UniversalDataV3.ValuesInfos.DataValueInfoSet(ident));
      // Each registered name gets a fresh list in the new set, stamped with the current time. The
      // map is then moved to these lists, so later AddValueToList calls write into this set.
      listNamesToLists.Keys.ToList().ForEach(key => listNamesToLists[key] = setActual.Items.Add(new UniversalDataV3.ValuesInfos.DataValueInfoList(key) { DateTime = DateTime.Now }));
      measureActual++;
      return setActual;
    }
    public UniversalDataV3.ValuesInfos.DataValueInfoSet ActualSet(int index)
    {
      // AddSet leaves measureActual at the number of sets added, but this stores the zero-based
      // index itself.
      measureActual = index;
      setActual = device.Items[index];
      listNamesToLists.Keys.ToList().ForEach(key => listNamesToLists[key] = setActual.Items[key]);
      return setActual;
    }
    public UniversalDataV3.ValuesInfos.DataValueInfoSet GetSet(int number)
    {
      if (device != null)
      {
        // A number out of range throws from the array index instead of returning null.
        return device.Items.All[number];
      }
      return null;
    }
    public void RemoveLastSet()
    {
      if(device != null)
      {
        if(device.Items.Count > 0)
        {
          UniversalDataV3.ValuesInfos.DataValueInfoSet set = device.Items[device.Items.Count- 1];
          device.Items.Remove(set);
          if (measureActual > 0)
            measureActual--;
          // When sets remain, the map follows the new last set; otherwise every entry becomes
          // null, and the value helpers then return null.
          if(device.Items.Count > 0)
          {
            setActual = device.Items[device.Items.Count - 1];
            listNamesToLists.Keys.ToList().ForEach(key => listNamesToLists[key] = setActual.Items[key]);
          }
          else
          {
            listNamesToLists.Keys.ToList().ForEach(key => listNamesToLists[key] = null);
          }
        }
      }
    }

    public UniversalDataV3.ValuesInfos.DataValueInfoSet[] GetSetAll()
    {
      return device.Items.All;
    }
    public int SetCount
    {
      get
      {
        // The catch covers a null device, so this gives 0 before Start or FromDevice.
        try
        {
          return device.Items.Count;
        }
        catch
        {
          return 0;
        }
      }
    }
    #endregion

    #region || List || 
    public UniversalDataV3.ValuesInfos.DataValueInfoList AddList(string listName)
    {
      // The new list is not added to the name map, so AddValueToList cannot reach it.
      // GetValueFromList can, because it looks lists up in setActual by name.
      return setActual.Items.Add(listName);
    }
    public UniversalDataV3.ValuesInfos.DataValueInfoList GetList(string listName)
    {
      try
      {
        return setActual.Items[listName];
      }
      catch
      {
        return null;
      }
    }
    #endregion

    #region || Data ||

    public UniversalDataV3.Values.DataValueExtBase AddValueToList(string listName, UniversalDataV3.Values.DataValueExtBase dataValue)
    {
      // An unregistered name (KeyNotFoundException) and a registered name not yet mapped to a list
      // (null entry) both end in the catch and return null.
      try
      {
        return listNamesToLists[listName].Items.Add(dataValue);
      }
      catch
      {
        return null;
      }
    }
    public T AddValueToList<T>(string listName, string valueName) where T : UniversalDataV3.Values.DataValueExtBase, new()
    {
      try
      {
        return (T)listNamesToLists[listName].Items.Add(new T() { Name = valueName });
      }
      catch
      {
        return null;
      }

    }
    public UniversalDataV3.Values.DataValueExtBase GetValueFromList(string listName, int dataIndex = 0)
    {
      try
      {
        return setActual.Items[listName].Items[dataIndex];
      }
      catch
      {
        return null;
      }
    }

    public T GetValueFromList<T>(string listName, int dataIndex = 0) where T : UniversalDataV3.Values.DataValueExtBase
    {
      try
      {
        // If the value is of another type than T, the cast fails and the catch returns null, just
        // as it does for a missing list or index.
        return (T)setActual.Items[listName].Items[dataIndex];
      }
      catch
      {
        return null;
      }
    }
    public T GetValueFromList<T>(string listName, string valueName) where T : UniversalDataV3.Values.DataValueExtBase
    {
      try
      {
        return (T) setActual.Items[listName].Items[valueName];
      }
      catch
      {
        return null;
      }
    }

    #endregion

    #region || Time Span Items ||
    /// <summary>
    /// Has no exception handling: a missing list, a bad index, or a value that is not a
    /// DataValueItemsTimeSpanValueBase throws to the caller.
    /// </summary>
    public void AddItemTimeSpanValue(string listName, int dataIndex, UniversalDataV3.ValuesItems.ItemTimeSpanValueBase itemTimeSpanBase)
    {
      ((UniversalDataV3.ValuesItems.DataValueItemsTimeSpanValueBase)setActual.Items[listName].Items[dataIndex]).AddValue(itemTimeSpanBase);
    }
    #endregion

    #region || Auto Assign ||
    public void UserFromPatient(UniversalDataV3.ValuesInfos.DataValueInfoPatient patientUser)
    {
      // An existing UserInfo instance is cleared and refilled rather than replaced, so anyone
      // holding the old reference sees the new patient.
      if(userInfo == null)
      {
        userInfo = new PersonalInfo.UserInfo();
      }
      else
      {
        userInfo.Clear();
      }
      userInfo.FromPatientInfo(patientUser);
    }
    public void SupVisionFromDevice(UniversalDataV3.ValuesInfos.DataValueInfoDevice deviceSupVision)
    {
      if(supVision == null)
      {
        supVision = new PersonalInfo.SupVisionInfo();
      }
      else
      {
        supVision.Clear();
      }
      supVision.FromDeviceInfo(deviceSupVision);

    }
    #endregion

    public void AddGlobalEvaluation(int level, double score)
    {
    }
  }
}
