using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Class representing a collection of Assembly objects.
  /// </summary>
  public class AssemblyCollection: CollectionBase
  {

    /// <summary>
    /// Assemblies are keyed by name and owner, so the same name can appear under different owners.
    /// </summary>
    internal AssemblyCollection(bool preserveCase)
      : base (preserveCase)
    {
      m_hashedObjects = new Hashtable();
      m_keyIsNameOnly = false;	// <name,owner> key
    }
    
    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      return (CollectionBase) new AssemblyCollection(preserveCase);
    }

    /// <summary>
    /// Returns a new AssemblyCollection with the same case setting. It holds only the elements the
    /// predicate accepts.
    /// </summary>
    public AssemblyCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
       return CollectionsViewFactory.CreateCollectionView<AssemblyCollection>(this, predicate);
    } 
	
    /// <summary>
    /// Gives access to the elements of the collection based upon the index number.
    /// </summary>
    public Assembly this[int index]
    {
      get { return (Assembly) base[index]; }
      set
        {
          base[index] = value;
        }

    }

    /// <summary>
    /// Gives access to the elements of the collection based upon the name 
    /// (case if the preserveCase option is specified) (must override for case-sensitive).
    /// </summary>
    public Assembly this[string name]
    {
      // The lookup uses both name and owner schema, unlike the name-only collections.
      get { return this.GetByNameAndOwnerSchema(name) as Assembly; }
    }

    public void Insert(int index, Assembly value)
      {
      base.Insert(index, (object)value);
      }

    public void Remove(Assembly value)
      {
      base.Remove((object)value);
      }

    public bool Contains(Assembly value)
      {
      return base.Contains(value);
      }

    public int IndexOf(Assembly value)
      {
      return base.IndexOf(value);
      }

    public int Add(Assembly value)
      {
      return base.Add((object)value);
      }

    /// <summary>
    /// Only Assembly objects are accepted. Any other type throws InvalidCastException.
    /// </summary>
    internal override void AddOrReplace(OmoObject obj)
      {
      if (obj is Assembly)
        AddOrReplaceInColl(obj);
      else
        throw new InvalidCastException ();
      }

    /// <summary>
    /// The object overloads cast and forward to the typed ones. A non-Assembly throws
    /// InvalidCastException; null passes the cast.
    /// </summary>
    public override void Insert(int index, object value) 
    {
      Insert(index, (Assembly)value);
    }
    public override void Remove(object value) 
    {
      Remove((Assembly) value);		// cast to our instance type
    }

    public override bool Contains(object value) 
    {
      return Contains((Assembly) value);	// cast to our instance type
    }

    public override int IndexOf(object value) 
    {
      return IndexOf((Assembly) value);	// cast to our instance type
    }

    public override int Add(object value) 
    {
      return Add((Assembly) value);	// cast to our instance type
    }
  }
}
