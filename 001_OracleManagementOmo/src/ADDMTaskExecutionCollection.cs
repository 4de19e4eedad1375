using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Represents the collection of ADDMTaskExecution objects
	/// </summary>
  public class ADDMTaskExecutionCollection : AdvisorTaskExecutionCollection
  {
    #region "Constructors"
    /// <summary>
    /// Keying and case handling come entirely from AdvisorTaskExecutionCollection. Nothing is set
    /// here.
    /// </summary>
    internal ADDMTaskExecutionCollection(bool preserveCase) 
			: base(preserveCase)
		{
		}

    #endregion

    /// <summary>
    /// Returning this concrete type keeps collections built by the base, such as views, typed as
    /// ADDM task executions.
    /// </summary>
    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      return new ADDMTaskExecutionCollection(preserveCase);
    }

    /// <summary>
    /// Creates a ADDMTaskExecutionCollection object with elements of this 
    /// ADDMTaskExecutionCollection which match the predicate condition.
    /// </summary>
    /// <param name="predicate">
    /// <see cref="OmoCollectionObjectPredicate">OmoCollectionObjectPredicate</see> 
    /// </param>
    /// <remarks>
    /// The views functionality is available only for Oracle Database 11g or higher.
    /// Please refer our article on Code Samples used to create Predicate delegates.
    /// The return value of this ADDMTaskExecutionCollection has got all the 
    /// properties and behaviors that this collection has. These properties and 
    /// behaviors are simulated locally.
    /// </remarks> 
    public ADDMTaskExecutionCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
      return CollectionsViewFactory.CreateCollectionView<ADDMTaskExecutionCollection>(this, predicate);
    }

    public ADDMTaskExecution this [int index] 
    {
      get 
      {
        return (ADDMTaskExecution)(base[index]);
      }
      set 
      {
        base[index] = value;
      }
    }

    /// <summary>
    /// Returns the indexed object with name specified.
    /// </summary>
    /// <param name="name"> Name to be searched </param>
    public ADDMTaskExecution this [string name] 
    {
      get 
      {
        // Unlike AWRSnapshotCollection, the lookup goes through name and owner schema rather than
        // name alone.
        return GetByNameAndOwnerSchema(name) as ADDMTaskExecution;
      }
    }

    public void Insert(int index,ADDMTaskExecution value) 
    {
      base.Insert(index,value);
    }

    public void Remove(ADDMTaskExecution value) 
    {
      base.Remove(value);
    }

    public bool Contains(ADDMTaskExecution value) 
    {
      return base.Contains(value);
    }

    public int IndexOf(ADDMTaskExecution value) 
    {
      return base.IndexOf(value);
    }

    public int Add(ADDMTaskExecution value) 
    {
      return base.Add(value);
    }

    internal override void AddOrReplace(OmoObject obj)
    {
      // Objects of any other type are rejected before the collection is changed.
      if (!(obj is ADDMTaskExecution))
        throw new System.InvalidCastException();

      base.AddOrReplaceInColl(obj);
    }


    /// <summary>
    /// The cast selects the typed overload. Without it, each object overload here would call
    /// itself, and a value of another type throws InvalidCastException.
    /// </summary>
    public override void Insert(int index,object value) 
    {
      Insert(index,(ADDMTaskExecution) value);
    }
    
    public override void Remove(object value) 
    {
      Remove((ADDMTaskExecution) value);
    }

    public override bool Contains(object value) 
    {
      return Contains((ADDMTaskExecution) value);
    }

    public override int IndexOf(object value) 
    {
      return IndexOf((ADDMTaskExecution) value);
    }

    public override int Add(object value) 
    {
      return Add((ADDMTaskExecution) value);
    }
  }
}
