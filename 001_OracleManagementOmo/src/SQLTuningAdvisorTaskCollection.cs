using System;
using System.Collections;

#pragma warning disable 1591 // missing xmldoc comment

namespace Oracle.Management.Omo
{
  /// <summary> A strongly-typed collection of Sql Tuning Advisor Task. </summary>
  public class SQLTuningAdvisorTaskCollection : CollectionBase
	{

    #region Constructors

    // Constructor.
    internal SQLTuningAdvisorTaskCollection(bool preserveCase) : base(preserveCase)
    {
      // Keys are not the name alone, so the string indexer resolves a task by name together with
      // owner schema.
      m_hashedObjects = new Hashtable();
      m_keyIsNameOnly = false;
    }

    // Creates a new view of the same collection type.
    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      // Used for collection views, so a filtered view keeps this strongly-typed collection type.
      return new SQLTuningAdvisorTaskCollection(preserveCase);
    }

    /// <summary>An enumerator that can iterate through the SQLTuningAdvisorTaskCollection.</summary>
    /// <param name="predicate">SQLTuningAdvisorTask condition to be applied.</param>
    /// <seealso cref="OmoCollectionObjectPredicate"></seealso>
    public SQLTuningAdvisorTaskCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
      return CollectionsViewFactory.CreateCollectionView<SQLTuningAdvisorTaskCollection>(this, predicate);
    }

    #endregion
    
    #region Methods

    /// <summary>Gets/sets an SQLTuningAdvisorTask in the collection given its index number.</summary>
    /// <param name="index">the index number of the object.</param>
    public SQLTuningAdvisorTask this[int index]
    {
      get
      {
        return ((SQLTuningAdvisorTask)(base[index]));
      }
      set
      {
        base[index] = value;
      }
    }

    /// <summary>Gets/sets an SQLTuningAdvisorTask in the collection given its name.</summary>
    /// <param name="name">the name of the object.</param>
    public SQLTuningAdvisorTask this[string name]
    {
      get
      {
          // Returns null when nothing matches, or when the match is not an SQLTuningAdvisorTask.
          return this.GetByNameAndOwnerSchema(name) as SQLTuningAdvisorTask;
      }
    }

    /// <summary>Inserts an SQLTuningAdvisorTask into the collection at a given index.</summary>
    /// <param name="index">the index number of the SQLTuningAdvisorTask to be inserted.</param>
    /// <param name="value">the SQLTuningAdvisorTask to be inserted.</param>
    public void Insert(int index, SQLTuningAdvisorTask value)
    {
      // Calls through base. are non-virtual. The typed overloads reach the base implementation
      // without looping back into the object overrides below.
      base.Insert(index, value);
    }

    /// <summary>Removes an SQLTuningAdvisorTask from the collection.</summary>
    /// <param name="value">the SQLTuningAdvisorTask to be removed.</param>
    public void Remove(SQLTuningAdvisorTask value)
    {
      base.Remove(value);
    }

    /// <summary>Checks the existence of an SQLTuningAdvisorTask in the collection.</summary>
    /// <param name="value">the SQLTuningAdvisorTask to be checked.</param>
    /// <returns>true is the collection contains the object.</returns>
    public bool Contains(SQLTuningAdvisorTask value)
    {
      return base.Contains(value);
    }

    /// <summary>Gets the index number of an SQLTuningAdvisorTask in the collection.</summary>
    /// <param name="value">the SQLTuningAdvisorTask whose index is to be returned.</param>
    /// <returns>the index number of the SQLTuningAdvisorTask.</returns>
    public int IndexOf(SQLTuningAdvisorTask value)
    {
      return base.IndexOf(value);
    }

    /// <summary>Adds an SQLTuningAdvisorTask into the collection.</summary>
    /// <param name="value">the SQLTuningAdvisorTask to be added.</param>
    /// <returns>the index number of the inserted SQLTuningAdvisorTask.</returns>
    public int Add(SQLTuningAdvisorTask value)
    {
      return base.Add(value);
    }
          
    // Gives the object the capability to either add or update an existing entry.
    internal override void AddOrReplace(OmoObject obj)
    {
      // Only tasks may be stored. Any other object type throws InvalidCastException instead of
      // being added.
      if (obj is SQLTuningAdvisorTask)
      {
        base.AddOrReplaceInColl(obj);
      }
      else
      {
        throw new InvalidCastException();
      }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Untyped callers are routed through the typed overloads. A value of the wrong type fails with
    /// InvalidCastException at the cast.
    /// </summary>
    public override void Insert(int index, object value)
    {
      this.Insert(index, (SQLTuningAdvisorTask)value);
    }

    public override void Remove(object value)
    {
      this.Remove((SQLTuningAdvisorTask)value);
    }

    public override bool Contains(object value)
    {
      return this.Contains((SQLTuningAdvisorTask)value);
    }

    public override int IndexOf(object value)
    {
      return this.IndexOf((SQLTuningAdvisorTask)value);
    }

    public override int Add(object value)
    {
      return this.Add((SQLTuningAdvisorTask)value);
    }


    #endregion
  }
}

#pragma warning restore 1591 // missing xmldoc comment
