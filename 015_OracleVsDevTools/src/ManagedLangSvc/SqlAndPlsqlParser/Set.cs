using System;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
  /// <summary>
  /// Hash set offering Java style collection methods
  /// </summary>
  public class Set<T> : HashSet<T>
  {
    public Set()
    {
    }

    /// <summary>
    /// Items already in the set are ignored, following HashSet semantics.
    /// </summary>
    public void addAll(ICollection<T> src)
    {
      foreach (T item in src)
      {
        base.Add(item);
      }
    }

    public int size()
    {
      return Count;
    }

    public void removeAll(ICollection<T> col)
    {
      foreach (T item in col)
      {
        base.Remove(item);
      }
    }

    public void remove(T item)
    {
      base.Remove(item);
    }

    /// <summary>
    /// The order of the array follows the hash set's enumeration order, which is not guaranteed.
    /// </summary>
    public T[] toArray()
    {
      T[] result = new T[Count];
      int index = 0;
      foreach (T item in this)
      {
        result[index] = item;
        index++;
      }
      return result;
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      foreach (T item in this)
      {
        // Every item is followed by CRLF; a null item throws here.
        sb.Append(item.ToString() + "\r\n");
      }
      return sb.ToString();
    }

    public List<T> SortedList()
    {
      List<T> list = new List<T>(this);
      // Uses the default comparer, so T must be comparable or Sort throws.
      list.Sort();
      return list;
    }
  }

  /// <summary>
  /// Set whose items can be read from and written to a stream
  /// </summary>
  public class StreamableSet<T> : Set<T>, Streamable where T : Streamable, new()
  {
    public StreamableSet()
    {
    }

    public int ReadFromStream(InputStream istrm)
    {
      // The caller's readObject has read the set's type-name line; this skips the element type
      // line written by WriteToStream, so int.Parse reads the count line.
      istrm.ReadLine();
      int count = int.Parse(istrm.ReadLine());
      for (int i = 0; i < count; i++)
      {
        T item = new T();
        item.ReadFromStream(istrm);
        base.Add(item);
      }
      return 0;
    }

    public int WriteToStream(OutputStream ostrm)
    {
      ostrm.WriteLine(typeof(StreamableSet<T>).Name);
      ostrm.WriteLine(typeof(T).Name);
      // The count includes null items, but nulls are not written, so the count can exceed the
      // items that follow.
      ostrm.WriteLine(Count.ToString());
      foreach (T item in this)
      {
        if (item != null)
        {
          item.WriteToStream(ostrm);
        }
      }
      return 0;
    }
  }
}
