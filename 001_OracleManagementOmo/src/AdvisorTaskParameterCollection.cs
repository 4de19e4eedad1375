using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Class representing a collection of AdvisorTaskParameter objects.
	/// </summary>
	public class AdvisorTaskParameterCollection: CollectionBase
	{

    /// <summary>
    /// Parameters are keyed by name only, so name lookups ignore the owner.
    /// </summary>
    internal AdvisorTaskParameterCollection (bool preserveCase): base(preserveCase)
    {
      m_hashedObjects = new Hashtable();
      m_keyIsNameOnly = true;	// could be <name,owner>, but doesn't seem necessary
    }

    internal override CollectionBase CreateNewCollection(bool preserveCase)
    {
      return new AdvisorTaskParameterCollection(preserveCase);
    }
    
    /// <summary>
    /// Returns a new AdvisorTaskParameterCollection with the same case setting. It holds only the
    /// elements the predicate accepts.
    /// </summary>
    public AdvisorTaskParameterCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
    {
       return CollectionsViewFactory.CreateCollectionView<AdvisorTaskParameterCollection>(this, predicate);
    } 
	
    /// <summary>
    /// Gives access to the elements of the collection based upon the index number.
    /// </summary>
    public AdvisorTaskParameter this [int index]
		{
			get { return (AdvisorTaskParameter) base[index]; }
      set
        {
          base[index] = value;
        }
		}

    /// <summary>
    /// Gives access to the elements of the collection based upon the name of
    /// the contained AdvisorTaskParameter (case if the preserveCase option is 
    /// specified) (must override for case-sensitive)
    /// </summary>
    public AdvisorTaskParameter this[string name]
    {
      // Returns null when no parameter has that name, or when the match is not an
      // AdvisorTaskParameter.
      get { return this.GetByName(name) as AdvisorTaskParameter; }
    }

    public void Insert(int index, AdvisorTaskParameter value) 
		{
      base.Insert(index, (object)value);
		}

    public void Remove(AdvisorTaskParameter value)
		{
      base.Remove((object)value);
		}

    public bool Contains(AdvisorTaskParameter value) 
		{
			return base.Contains(value);
		}

    public int IndexOf(AdvisorTaskParameter value) 
		{
			return base.IndexOf(value);
		}

    public int Add(AdvisorTaskParameter value) 
		{
      return base.Add((object)value);
		}

    /// <summary>
    /// Only AdvisorTaskParameter objects are accepted. Any other type throws InvalidCastException.
    /// </summary>
    internal override void AddOrReplace(OmoObject obj)
    {
      if (obj is AdvisorTaskParameter)
        AddOrReplaceInColl(obj);
      else
        throw new InvalidCastException ();
    }

    /// <summary>
    /// The object overloads cast and forward to the typed ones. Another type throws
    /// InvalidCastException; null passes the cast.
    /// </summary>
    public override void Insert(int index, object value) 
    {
      Insert(index, (AdvisorTaskParameter)value);
    }
    public override void Remove(object value) 
    {
      Remove((AdvisorTaskParameter) value);		// cast to our instance type
    }

    public override bool Contains(object value) 
    {
      return Contains((AdvisorTaskParameter) value);	// cast to our instance type
    }

    public override int IndexOf(object value) 
    {
      return IndexOf((AdvisorTaskParameter) value);	// cast to our instance type
    }

    public override int Add(object value) 
    {
      return Add((AdvisorTaskParameter) value);	// cast to our instance type
    }
  }
}
