/*
 * Typed wrapper that stores Error objects in AbstractCollectionBase. Each object-typed override
 * casts its argument to Error and calls the matching typed overload, which forwards to the base. A
 * non-Error argument therefore fails with InvalidCastException before reaching the base, while
 * null passes the cast.
 */
using System;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection of Errors generated and hit during the OMO execution.
	/// </summary>
  public class ErrorCollection : AbstractCollectionBase
  {
    #region "Constructors"

    internal ErrorCollection() 
			: base(false)
		{
		}

    #endregion

    public Error this [int index] 
    {
      get 
      {
        return (Error) base[index];
      }
      set 
      {
        base[index] = value;
      }
    }

    public void Insert(int index,Error value) 
    {
      base.Insert(index,value);
    }

    public void Remove(Error value) 
    {
      base.Remove(value);
    }

    public bool Contains(Error value) 
    {
      return base.Contains(value);
    }

    public int IndexOf(Error value) 
    {
      return base.IndexOf(value);
    }

    public int Add(Error value) 
    {
      return base.Add(value);
    }

    /// <summary>
    /// The cast makes overload resolution pick Insert(int, Error), which is more specific than the
    /// object overload, so this call does not recurse.
    /// </summary>
    public override void Insert(int index,object value) 
    {
      Insert(index,(Error) value);
    }
    
    public override void Remove(object value) 
    {
      Remove((Error) value);
    }

    public override bool Contains(object value) 
    {
      return Contains((Error) value);
    }

    public override int IndexOf(object value) 
    {
      return IndexOf((Error) value);
    }

    public override int Add(object value) 
    {
      // The return value is whatever index the base Add reports.
      return Add((Error) value);
    }
  }
}
