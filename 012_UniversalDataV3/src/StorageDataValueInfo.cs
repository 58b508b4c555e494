/*
 * Pairs a data value with the node it came from. StorageDataValueInfo adds an optional path of
 * ancestor pairs, collected by AddPath. Callers can look up the first path entry of a given node
 * type, reload the value from its node, and sort entries by the value's DateTime.
 */
using System;
using System.Collections.Generic;

namespace UniversalDataV3
{
  public class StorageDataValue
  {
    public UniversalDataV3.Values.DataValueExtBase dataValue = null;
    public UniversalDataV3.Node.DataNodeBase dataNode = null;

    public StorageDataValue()
    {
    }
    public StorageDataValue(UniversalDataV3.Values.DataValueExtBase dataValue)
    {
      this.dataValue = dataValue;
    }
    public StorageDataValue(UniversalDataV3.Values.DataValueExtBase dataValue, UniversalDataV3.Node.DataNodeBase dataNode)
    {
      this.dataValue = dataValue;
      this.dataNode = dataNode;
    }
  }
  public class StorageDataValueInfo
  {
    public List<StorageDataValue> path = null;
    public StorageDataValue value = null;

    public StorageDataValueInfo()
    {
    }
    public StorageDataValueInfo(UniversalDataV3.Values.DataValueExtBase dataValue)
    {
      value = new StorageDataValue(dataValue);
    }
    public StorageDataValueInfo(UniversalDataV3.Values.DataValueExtBase dataValue, UniversalDataV3.Node.DataNodeBase dataNode)
    {
      value = new StorageDataValue(dataValue, dataNode);
    }
    public StorageDataValueInfo(StorageDataValue value)
    {
      this.value = value;
    }
    public StorageDataValueInfo(StorageDataValue value, List<StorageDataValue> cesta)
    {
      this.value = value;
      path = cesta;
    }

    public void AddPath(StorageDataValue storageDataValue)
    {
      // The path is created on first use, and entries keep the order in which they were added.
      if (path == null)
      {
        path = new List<StorageDataValue>();
      }
      path.Add(storageDataValue);
    }
    public StorageDataValue GetPathNodeType(UniversalDataV3.Node.DataNodeBase.EnumType nodeType)
    {
      // Throws NullReferenceException when no path was added or when an entry has no node. When
      // several entries have the requested type, the one added first wins.
      foreach (StorageDataValue item in path)
      {
        if (item.dataNode.Type == nodeType)
        {
          return item;
        }
      }
      return null;
    }
    public void Load()
    {
      // Needs value and its node to be set; after loading, the node's Value replaces the stored
      // one.
      value.dataNode.Load();
      value.dataValue = value.dataNode.Value;
    }
  }
  public class StorageDataValueInfoSortByDateTime : IComparer<StorageDataValueInfo>
  {
    public int Compare(StorageDataValueInfo x, StorageDataValueInfo y)
    {
      // Sorts in ascending order of the value's DateTime; both entries need a value with its
      // dataValue set.
      if (x.value.dataValue.DateTime > y.value.dataValue.DateTime)
      {
        return 1;
      }
      if (x.value.dataValue.DateTime < y.value.dataValue.DateTime)
      {
        return -1;
      }
      return 0;
    }
  }
}
