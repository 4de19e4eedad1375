using System;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// A typed collection used to hold the GrantRevokeError objects that are created during the grant and
  /// revoke operations.
  /// </summary>
  public class GrantRevokeErrorCollection : AbstractCollectionBase
  {
    #region Public Interface

    /// <summary>
    /// Only the library creates this collection.
    /// </summary>
    internal GrantRevokeErrorCollection()
      : base(false)
    {
    }

    /// <summary>
    /// This property provices access to the GrantRevokeError located at a given index. 
    /// Example: GrantRevokeError err = errors[0]; returns the first error
    /// in the collection.
    /// </summary>
    public GrantRevokeError this[int index]
    {
      // The getter casts, so an element of another type throws InvalidCastException.
      get { return (GrantRevokeError)base[index]; }
      set { base[index] = value; }
    }

    /// <summary>
    /// Use this method to insert a GrantRevokeError as a specific position in the collection. The
    /// position is determined by the input parameter index.
    /// </summary>
    /// <param name="index">position that the GrantRevokeError should occupy in the collection</param>
    /// <param name="value">GrantRevokeError to be added</param>
    public void Insert(int index, GrantRevokeError value)
    {
      // base. calls AbstractCollectionBase's own method, not the override below. This keeps the
      // typed and untyped overloads from calling each other endlessly.
      base.Insert(index, value);
    }

    /// <summary>
    /// Use this method to remove a GrantRevokeError from the collection
    /// </summary>
    /// <param name="value">GrantRevokeError to be removed</param>
    public void Remove(GrantRevokeError value)
    {
      base.Remove(value);
    }

    /// <summary>
    /// Use this method to check for the existence of a GrantRevokeError in the collection.
    /// </summary>
    /// <param name="value">GrantRevokeError whose existence is to be checked for in the collection.</param>
    /// <returns>true if the GrantRevokeError is found in the collection. False otherwise.</returns>
    public bool Contains(GrantRevokeError value)
    {
      return base.Contains(value);
    }

    /// <summary>
    /// Use this method to find the index of a GrantRevokeError.
    /// </summary>
    /// <param name="value">GrantRevokeError whose index is to be found.</param>
    /// <returns>Index of the GrantRevokeError if found in the collection. Otherwise -1.</returns>
    public int IndexOf(GrantRevokeError value)
    {
      return base.IndexOf(value);
    }

    /// <summary>
    /// Use this method to add error to the collection.
    /// </summary>
    /// <param name="value">GrantRevokeError to be added</param>
    /// <returns>Index at which the new GrantRevokError was added.</returns>
    public int Add(GrantRevokeError value)
    {
      return base.Add(value);
    }

    #endregion Public Interface

    #region Abstract Class overrides
    /// <summary>
    /// Override to insert a new value into the collection.
    /// <exception cref="InvalidCastException">InvalidCastException, if the object to be inserted is of
    /// wrong type.</exception>
    /// </summary>
    /// <param name="index">Index at which the new value should be inserted.</param>
    /// <param name="value">Value to be inserted. </param>
    public override void Insert(int index, object value)
    {
      // The cast makes the compiler pick the typed overload, which forwards to the base class. A
      // wrong type throws InvalidCastException, while a null passes the cast.
      Insert(index, (GrantRevokeError)value);
    }

    /// <summary>
    /// Override to remove an already existing value from the collection.
    /// </summary>
    /// <param name="value">Value to be removed.</param>
    public override void Remove(object value)
    {
      // A value of the wrong type throws InvalidCastException instead of being ignored.
      Remove((GrantRevokeError)value);
    }

    /// <summary>
    /// Override to check if the collection contains a particular value.
    /// <exception cref="InvalidCastException">InvalidCastException, if the passed in object to be checked is of
    /// wrong type.</exception>
    /// </summary>
    /// <param name="value">Object to be checked for existence in the collection.</param>
    /// <returns>bool</returns>
    public override bool Contains(object value)
    {
      return Contains((GrantRevokeError)value);
    }

    /// <summary>
    /// Override to return the index of the object in the collection.
    /// <exception cref="InvalidCastException">InvalidCastException, if the passed in object is of
    /// wrong type.</exception>
    /// </summary>
    /// <param name="value">Object whose index is to be found out.</param>
    /// <returns>Int</returns>
    public override int IndexOf(object value)
    {
      return IndexOf((GrantRevokeError)value);
    }

    /// <summary>
    /// Override to append a new value in the collection.
    /// <exception cref="InvalidCastException">InvalidCastException, if the passed in object is of
    /// wrong type.</exception>
    /// </summary>
    /// <param name="value">GrantRevokeError to be added</param>
    /// <returns>Int</returns>
    public override int Add(object value)
    {
      // Every untyped path funnels through the typed methods, so only GrantRevokeError values are
      // stored.
      return Add((GrantRevokeError)value);
    }
    #endregion
  }
}
