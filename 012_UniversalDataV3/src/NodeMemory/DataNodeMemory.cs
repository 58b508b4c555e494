/*
 * Shows a tree of values held in memory as data nodes. Each node wraps one DataValueExtBase. On
 * its first call, GetChildren builds child nodes from the value's items, links them back through
 * parent and caches them, so later calls return the same nodes. CountToDown reports 0 until that
 * first call. Items counts the value and everything beneath it recursively.
 */
using System.Collections.Generic;

namespace UniversalDataV3.NodeMemory
{
  public class DataNodeMemory : UniversalDataV3.Node.DataNodeBase
  {
    public DataNodeMemory()
    {
    }
    public DataNodeMemory(UniversalDataV3.Values.DataValueExtBase dataValueIn)
    {
      dataValue = dataValueIn;
    }

    public override uint CountToDown()
    {
      // Children are built only on demand, so a node that has not been expanded reports 0 even
      // when its value has items.
      if (children == null)
      { return 0; }
      return (uint)children.Count;
    }
    public override UniversalDataV3.Node.DataNodeBase[] GetChildren()
    {
      // The cached list is returned as a new array each time, so callers cannot change the cache
      // through it.
      if (children != null)
      { return children.ToArray(); }

      // The list is created before the switch, so a type that gets no children still caches an
      // empty list and is never rebuilt.
      children = new List<UniversalDataV3.Node.DataNodeBase>();
      switch (Type)
      {
        case UniversalDataV3.Node.DataNodeBase.EnumType.Patient:
        case UniversalDataV3.Node.DataNodeBase.EnumType.Visit:
        case UniversalDataV3.Node.DataNodeBase.EnumType.Measure:
        case UniversalDataV3.Node.DataNodeBase.EnumType.Device:
        case UniversalDataV3.Node.DataNodeBase.EnumType.DataSet:
        case UniversalDataV3.Node.DataNodeBase.EnumType.DataList:
        case UniversalDataV3.Node.DataNodeBase.EnumType.Items:
          DataNodeMemory nodeDataChild = null;
          // For these node types the value must be a DataValueInfoHighBase; otherwise the cast
          // throws InvalidCastException.
          foreach (UniversalDataV3.Values.DataValueExtBase dataValueIn in ((UniversalDataV3.ValuesInfos.DataValueInfoHighBase)dataValue).ItemsAllBase)
          {
            nodeDataChild = new DataNodeMemory(dataValueIn);
            if(nodeDataChild != null)
            {
              nodeDataChild.parent = this;
              children.Add(nodeDataChild);
            }
          }
          break;
        case UniversalDataV3.Node.DataNodeBase.EnumType.Root | UniversalDataV3.Node.DataNodeBase.EnumType.Patient:
          break;
        default:
          break;
      }
      return children.ToArray();
    }

    public override int Items
    {
      get
      {
        return GetItems(Value);
      }
    }

    private int GetItems(UniversalDataV3.Values.DataValueExtBase dataExtBase)
    {
      // Each value counts itself once. Container types add the counts of their children, and a
      // data list adds the number of values it holds. Example: a device with two sets, each
      // holding one list of three values, gives list 1+3=4, set 1+4=5 and device 1+5+5=11.
      int result = 1;

      switch (dataExtBase.DataValueType)
      {
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.PatientInfo:
          UniversalDataV3.ValuesInfos.DataValueInfoVisit dataVisit = null;
          foreach (UniversalDataV3.Values.DataValueExtBase dataValueBase in ((UniversalDataV3.ValuesInfos.DataValueInfoPatient)dataExtBase).ItemsAllBase)
          {
            // Each level assumes its children belong to the next level down: patient to visit,
            // visit to measure, measure to device, device to set, set to list. Any other child
            // type throws InvalidCastException.
            dataVisit = (UniversalDataV3.ValuesInfos.DataValueInfoVisit)dataValueBase;
            result += GetItems(dataVisit);
          }
          break;
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.VisitInfo:
          UniversalDataV3.ValuesInfos.DataValueInfoMeasure dataMeasure = null;
          foreach (UniversalDataV3.Values.DataValueExtBase dataValueBase in ((UniversalDataV3.ValuesInfos.DataValueInfoVisit)dataExtBase).ItemsAllBase)
          {
            dataMeasure = (UniversalDataV3.ValuesInfos.DataValueInfoMeasure) dataValueBase;
            result += GetItems(dataMeasure);
          }
          break;
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.MeasureInfo:
          UniversalDataV3.ValuesInfos.DataValueInfoDevice dataDevice = null;
          foreach (UniversalDataV3.Values.DataValueExtBase dataValueBase in ((UniversalDataV3.ValuesInfos.DataValueInfoMeasure)dataExtBase).ItemsAllBase)
          {
            dataDevice = (UniversalDataV3.ValuesInfos.DataValueInfoDevice)dataValueBase;
            result += GetItems(dataDevice);
          }
          break;
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.DeviceInfo:
          UniversalDataV3.ValuesInfos.DataValueInfoSet dataSet = null;
          foreach (UniversalDataV3.Values.DataValueExtBase dataValueBase in ((UniversalDataV3.ValuesInfos.DataValueInfoDevice)dataExtBase).ItemsAllBase)
          {
            dataSet = (UniversalDataV3.ValuesInfos.DataValueInfoSet)dataValueBase;
            result += GetItems(dataSet);
          }
          break;
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.DataSetInfo:
          UniversalDataV3.ValuesInfos.DataValueInfoList dataList = null;
          foreach (UniversalDataV3.Values.DataValueExtBase dataValueBase in ((UniversalDataV3.ValuesInfos.DataValueInfoSet)dataExtBase).ItemsAllBase)
          {
            dataList = (UniversalDataV3.ValuesInfos.DataValueInfoList)dataValueBase;
            result += GetItems(dataList);
          }
          break;
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.DataListInfo:
          result += ((UniversalDataV3.ValuesInfos.DataValueInfoList)dataExtBase).ItemsAllBase.Length;
          break;
        // Items, and any type not listed, count as 1 without looking further down.
        case UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Items:
          break;
      }
      return result;
    }
  }
}
