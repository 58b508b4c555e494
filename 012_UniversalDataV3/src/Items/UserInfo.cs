/*
 * Keeps an ordered list of data values that can be reached by name: callers add items directly or
 * by name, look them up by position or by name, and replace or clear the whole list. Name lookups
 * scan the list in insertion order, so when names repeat the first match wins. GetOrCreate appends
 * a new default item only when no name matches. ItemsExt fixes the element type to the common
 * base, so one list can hold mixed value kinds, and its generic methods cast each match to the
 * type the caller asks for.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniversalDataV3.Items
{
  public class Items<T> where T : UniversalDataV3.Values.DataValueExtBase, new()
  {
    protected List<T> items = new List<T>();

    public UniversalDataV3.Values.DataValueExtBase[] AllBase
    {
      get
      {
        return items.ToArray();
      }
      set
      {
        items.Clear();
        // Each element is cast to T, so an array that holds another subtype throws
        // InvalidCastException partway through, after the list has already been cleared.
        foreach (UniversalDataV3.Values.DataValueExtBase ext in value)
        {
          items.Add((T)ext);
        }
      }
    }
    public T[] All
    {
      get
      {
        return items.ToArray();
      }
      set
      {
        items.Clear();
        items.AddRange(value);
      }
    }
    public T this[int index]
    {
      get
      {
        // Only the upper bound is checked: an index at or past Count gives null, while a negative
        // index still throws ArgumentOutOfRangeException.
        if (index < items.Count)
          return items[index];
        else
          return null;
      }
    }
    public T this[string name]
    {
      get
      {
        return Get(name);
      }
    }
    public T Add(T item)
    {
      items.Add(item);
      return item;
    }
    public T Add(string name)
    {
      T newItem = new T();
      newItem.Name = name;
      items.Add(newItem);
      return newItem;
    }
    public void AddRange(T[] ts)
    {
      items.Clear();
      items.AddRange(ts);
    }
    public bool Remove(T item)
    {
      items.Remove(item);
      return true;
    }
    public bool Remove(int index)
    {
      try
      {
        items.RemoveAt(index);
      }
      catch
      {
      }
      return true;
    }
    public bool Remove(int index, int count)
    {
      try
      {
        items.RemoveRange(index,count);
      }
      catch
      {
      }
      return true;
    }
    public bool RemoveAll()
    {
      items.Clear();
      return true;
    }
    public T Get(string name)
    {
      foreach (T val in items)
      {
        if (val.Name == name)
          return val;
      }
      return null;
    }
    public T GetOrCreate(string name)
    {
      foreach (T val in items)
      {
        if (val.Name == name)
          return val;
      }
      return Add(name);
    }

    public U[] GetAllValueAs<U>()
    {
      // Cast<U> throws InvalidCastException when it reaches an element that is not a U.
      return items.Cast<U>().ToArray();
    }
    public int Count
    {
      get
      {
        return items.Count;
      }
    }
  }

}

namespace UniversalDataV3.Items
{
  public class ItemsExt : UniversalDataV3.Items.Items<UniversalDataV3.Values.DataValueExtBase>
  {
    public T Add<T>(string name) where T : UniversalDataV3.Values.DataValueExtBase, new()
    {
      T newItem = new T();
      newItem.Name = name;
      items.Add(newItem);
      return newItem;
    }
    public T Get<T>(string name) where T : UniversalDataV3.Values.DataValueExtBase, new()
    {
      foreach (UniversalDataV3.Values.DataValueExtBase val in items)
      {
        // If the matching item is a different value type than T, the cast throws
        // InvalidCastException instead of returning null.
        if (val.Name == name)
          return (T)val;
      }
      return null;
    }
    public T GetOrCreate<T>(string name) where T : UniversalDataV3.Values.DataValueExtBase, new()
    {
      T res = Get<T>(name);
      if (res == null)
      {
        res = Add<T>(name);
      }
      return res;
    }
  }
}
