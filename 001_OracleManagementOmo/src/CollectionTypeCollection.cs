using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary desc="Represents a collection of objects*">CollectionTypeCollection is a strongly typed proprety that contains a collection of user defined types (that is, the type of a collection).
  /// CollectionTypeCollection is created by the read-only Collections property of Schema. It contains zero or more instances of a CollectionType object, as defined in the database.</summary>
	public class CollectionTypeCollection : CollectionBase
	{       
    /// <summary>
    /// Not keyed by name alone: lookups use name together with owner schema.
    /// </summary>
    internal CollectionTypeCollection(bool preserveCase) : base(preserveCase)
    {
      m_hashedObjects = new Hashtable();
      m_keyIsNameOnly = false;
    }
	
    /// <summary>
    /// Used by the base class to build views of the same strongly typed collection.
    /// </summary>
    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      return new CollectionTypeCollection(preserveCase);
    }

    /// <example>The following example shows how to create a collection view of the collection of user types in a schema called
    /// "foobar" who have the types named "TYPE1" and "TYPE2" and "TYPE3".
    /// <code>
    /// Connection conn = new Connection("SELECT username, password, datasource from dummy"); 
    /// <para>DataSourceModel dsm = new DataSourceModel(conn); </para>
    /// <para>Schema src1 = dsm.Schemas["foobar"];</para>	 
    /// OmoCollectionObjectPredicate predicate= new OmoCollectionObjectPredicate(
    /// <para>delegate ( object sc)</para>
    /// <para>{</para>
    /// <para> return ((string)((CollectionType)sc).Name == "TYPE1" )||((string)((CollectionType)sc).Name == "TYPE2") </para>
    /// <para> | |((string)((CollectionType)sc).Name == "TYPE3"); </para>
    /// <para>});</para>
    /// <para>CollectionTypeCollection ctCollectionView = src1.Collections.CreateCollectionView(predicate);</para> 
    /// AdvisorTaskCollection tlBaseView = new AdvisorTaskCollection(ctCollectionView);
    /// <para>foreach (CollectionType ct in tlBaseView)</para>
    /// <para>{</para>
    /// <para>Console.WriteLine("Type name"+ct.Name); </para>
    /// <para>}</para>
    /// </code>
    /// </example>
    public CollectionTypeCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
      // The view is a CollectionTypeCollection holding only the items the predicate accepts.
      return CollectionsViewFactory.CreateCollectionView<CollectionTypeCollection>(this, predicate);
    }

    public new CollectionType this[int index]
    {
      get
      {
        return (CollectionType)base[index];
      }
      set
      {
        base[index] = value;
      }
    }

    public new CollectionType this[string name]
    {
      get
      {
        // Returns null both when nothing matches and when the match is not a CollectionType.
        return this.GetByNameAndOwnerSchema(name) as CollectionType;
      }
    }

    public void Insert(int index, CollectionType value)
    {
      base.Insert(index, value);
    }

    public void Remove(CollectionType value)
    {
      base.Remove(value);
    }

    public bool Contains(CollectionType value)
    {
      return (base.Contains(value));
    }

    public int IndexOf(CollectionType value)
    {
      return(base.IndexOf(value));
    }

    public int Add(CollectionType value)
    {
      return(base.Add(value));
    }

    /// <summary>
    /// Only CollectionType objects may be added or replaced; any other type throws
    /// InvalidCastException.
    /// </summary>
    internal override void AddOrReplace(OmoObject obj)
    {
      if (obj is CollectionType)
      {
        AddOrReplaceInColl(obj);
      }
      else
      {
        throw new System.InvalidCastException();
      }
    }

    /// <summary>
    /// The object overloads cast and forward to the typed ones, so a wrong type throws
    /// InvalidCastException. A null passes the cast and reaches the typed method.
    /// </summary>
    public override void Insert(int index, object value)
    {
      this.Insert(index, (CollectionType)value);
    }

    public override void Remove(object value)
    {
      this.Remove((CollectionType)value);
    }

    public override bool Contains(object value)
    {
      return this.Contains((CollectionType)value);
    }

    public override int IndexOf(object value)
    {
      return this.IndexOf((CollectionType)value);
    }

    public override int Add(object value)
    {
      return this.Add((CollectionType)value);
	  }
  }    
}
