namespace Oracle.Management.Omo {
  using System;
  using System.Collections;

  /// <summary>
  /// An abstract collection base that provides ArrayList behavior. This can be the 
  /// basis for collections that hold some object.
  /// The collections can be set to read-only access mode, in which case no 
  /// method here which would change the state of the list will succeed.
  /// The underlying collection used is an ArrayList and by default, tracking
  /// of removed objects is turned off.
  /// </summary>
  public
  abstract class AbstractCollectionBase : IList, ICollection, IEnumerable {
    /// <summary>
    /// Internal array list that holds the actual collection. All list actions performed on this class , are 
    /// then performed on this arraylist. 
    /// </summary>
    private ArrayList m_arraylist;

    /// <summary>
    /// Holds the array list of removed elements. Removed elements are elements which were removed
    /// through "Remove", "RemoveAt" or "Clear" while tracking is on.
    /// </summary>
    protected ArrayList m_removedElementArraylist;

    /// <summary>
    /// Sets whether removed elements should be tracked or not.
    /// </summary>
    private bool m_trackRemovedElements;

    /// <summary>
    /// Sets whether case should be preserved or not. If not, string comparison
    /// is performed ignoring case.
    /// </summary>
    internal bool m_preserveCase;

    /// <summary>
    /// Holds ReadOnly mode for the list.
    /// </summary>
    protected bool m_readOnly;

    /// <summary>
    /// Holds the previous "readOnly" value, when readOnly is temporarily overidden,
    /// we store the previous readOnly value here.
    /// </summary>
    private bool m_readOnlyPrev;

    /// <summary>
    /// Sets whether the underlying list can be modified or not.
    /// </summary>
    internal
    bool
      ReadOnly {
      set { m_readOnly = value; } 
    }

    /// <summary>
    /// Returns the removed elements in the underlying collection. This member returns 
    /// a clone of the items since callers can potentially change the
    /// returned items and modify the underlying collection.
    /// </summary>
    internal
    ArrayList
      RemovedElements {
      // This is only valid while tracking is on. Before TrackRemovedElements, or after
      // DoNotTrackRemovedElements, the field is null and Clone throws NullReferenceException. The
      // clone is shallow: the list is new, but the elements in it are the same objects.
      get { return (m_removedElementArraylist.Clone() as ArrayList); } 
    }

    /// <summary>
    /// Constructor for the abstract collection base. 
    /// </summary>
    /// <param name="preserveCase">Whether to preserve case or not for any
    /// string comparison.</param>
    internal AbstractCollectionBase(bool preserveCase) { 
      // m_removedElementArraylist stays null until TrackRemovedElements is called.
      m_arraylist = new ArrayList();
      m_preserveCase = preserveCase;
    }

    /// <summary>
    /// Stores the current ReadOnly mode of the collection and makes it writable. 
    /// </summary>
    internal
    void
      BackupReadOnly() {
      // The calls do not nest. A second backup before the restore saves false, so the later
      // restore leaves the list writable.
      m_readOnlyPrev = m_readOnly;
      m_readOnly = false;
    }

    /// <summary>
    /// Allow restoring back to the original readOnly mode of the collection. This property
    /// should ideally only be restored if its "BackupReadOnly" and "RestoreReadOnly" are 
    /// paired calls.
    /// </summary>
    internal
    void
      RestoreReadOnly() {
      m_readOnly = m_readOnlyPrev;
    }

    /// <summary>
    /// Tracks removed elements with explicit calls to "Remove", "RemoveAt" and "Clear".
    /// Note that elements removed on the server side or deletion of the underlying object is
    /// not tracked here. Call this member to begin tracking of removed objects. You can only track
    /// removed elements on an an initialized collection.
    /// </summary>
    internal
    void
      TrackRemovedElements() {
      // Restarting tracking discards any removals recorded earlier.
      m_trackRemovedElements = true;
      m_removedElementArraylist = new ArrayList();
    }

    /// <summary>
    /// Does not track removed elements. Calling this member will clear any removed elements.
    /// </summary>
    internal
    void
      DoNotTrackRemovedElements() {
      m_trackRemovedElements = false;
      m_removedElementArraylist = null;
    }

    /// <summary>
    /// Returns whether this collection is synchronized or not.
    /// </summary>
    public
    bool
      IsSynchronized {
      get { return false; } 
    }
	
    /// <summary>
    /// Returns the count of items in the list. 
    /// </summary>
    public
    int
      Count {
      get { return m_arraylist.Count; } 
    }

    /// <summary>
    /// Copies the data elements in this collection to an array. 
    /// </summary>
    /// <param name="array">The array to copy to.</param>
    /// <param name="index">The starting index where the data should be copied to.</param>
    public
    void
      CopyTo(Array array, int index) {
      m_arraylist.CopyTo( array, index );
    }

    /// <summary>
    /// Returns the synchronization root of the underlying list.
    /// </summary>
    public
    object
      SyncRoot {
      get { return m_arraylist.SyncRoot; } 
    }
	
    /// <summary>
    /// Gets an enumerator for this collection. Underlying collection is an arraylist so
    /// we return the arraylist's enumerator.
    /// </summary>
    public
    IEnumerator
      GetEnumerator() {
      // If the list is changed during enumeration, the ArrayList enumerator throws
      // InvalidOperationException.
      return m_arraylist.GetEnumerator();
    }
	
    /// <summary>
    /// Gets whether the collection is read-only or not.
    /// </summary>
    public
    bool
      IsReadOnly {
      get { return m_readOnly; } 
    }
	
    /// <summary>
    /// Returns the data element at a given index in the list. If the collection is read-only,
    /// the setter throws a exception.
    /// </summary>
    /// <param name="index">The index where to fetch the item from.</param>
    public virtual
    object
    this[int index]
    {
      get { return m_arraylist[index]; } 
      set
      {
        if( m_readOnly )
          throw new NotSupportedException();
        m_arraylist[index] = value;
      }
    }

    /// <summary>
    /// Removes the data element at the given index in the list. This methods keeps track of the "removed"
    /// object if "m_trackRemovedElements" is set to true. 
    /// </summary>
    /// <param name="index">The index where to fetch the item from.</param>
    public virtual
    void
      RemoveAt(int index) {
      if( m_readOnly )
        throw new NotSupportedException();
      // Null elements are not recorded. An out-of-range index throws ArgumentOutOfRangeException
      // here, before anything is recorded or removed.
      if( m_trackRemovedElements && m_arraylist[index] != null )
        m_removedElementArraylist.Add( m_arraylist[index] );
      m_arraylist.RemoveAt( index );
    }

    /// <summary>
    /// Removes the object pointed by this index without tracking removed objects.
    /// </summary>
    /// <param name="index">The index where to fetch the item for.</param>
    protected
    void
    RemoveAtWithoutTracking(int index) {
      // This skips both the read-only check and removal tracking.
      m_arraylist.RemoveAt( index );
    }

    /// <summary>
    /// Inserts data element at given index in the list.
    /// </summary>
    /// <param name="index">The index where the data element is to be inserted</param>
    /// <param name="value">Data element to be inserted at the given index.</param>
    public virtual
    void
      Insert(int index, Object value) {
      if( m_readOnly )
        throw new NotSupportedException();
      m_arraylist.Insert( index, value );
    }

    /// <summary>
    /// Removes an object from the list.
    /// </summary>
    /// <param name="value">Data element to be removed from the list.</param>
    public virtual
    void
      Remove(object value) {
      if( m_readOnly )
        throw new NotSupportedException();
      // Only a value actually present is recorded, using Equals. Remove takes the first match
      // only, so one entry is recorded per call even when duplicates exist.
      if( m_trackRemovedElements && m_arraylist.Contains(value))
        m_removedElementArraylist.Add( value );
      m_arraylist.Remove( value );
    }
	
    /// <summary>
    ///  Determines whether the list contains a specific value
    ///  Comparison is case-sensitive by default.
    /// </summary>
    /// <param name="value">The object to locate in the list.</param>
    public virtual
    bool
      Contains(object value) {
      return m_arraylist.Contains( value );
    }
	
    /// <summary>
    /// Clears all contents of the underlying collection and tracks the removed elements.
    /// note that client side removal of elements is only tracked by default.
    /// </summary>
    public virtual
    void
      Clear() {
      if( m_readOnly )
        throw new NotSupportedException();
      if( m_trackRemovedElements ) {
        // Unlike RemoveAt, null elements are recorded here too.
        foreach(object elem in m_arraylist) {
          m_removedElementArraylist.Add( elem );
        }
      }
      m_arraylist.Clear();
    }

    /// <summary>
    /// Returns the index of a specific value in the underlying list.
    /// </summary>
    /// <param name="value">The object to locate in the list.</param>
    public virtual
    int
      IndexOf(object value) {
      return m_arraylist.IndexOf( value );
    }
	
    /// <summary>
    /// Adds an object to the list. The add fails if the collection is read-only.
    /// </summary>
    /// <param name="value">Data element to be added to the list</param>
    public virtual
    int
      Add(object value) {
      if( m_readOnly )
        throw new NotSupportedException();
      // This returns the index at which the value was added.
      return m_arraylist.Add( value );
    }

    /// <summary>
    /// Returns whether the list has a fixed size ot not. This collection does
    /// not have a fixed size.
    /// </summary>
    public
    bool
      IsFixedSize {
      get { return false; } 
    }

    /// <summary>
    /// Sorts the underying array list using the given comparer.
    /// </summary>
    /// <param name="comparer">The comparer for sorting.</param>
    protected
    void
    sortArrayList(IComparer comparer)
    {
      // There is no read-only check here; sorting reorders a read-only list as well.
      m_arraylist.Sort( comparer );
    }

    /// <summary>
    /// Binary seaches the underlying arraylist using the given comparer.
    /// </summary>
    /// <param name="value">Value to search.</param>
    /// <param name="comparer">The comparer to use for search.</param>
    protected
    int
    BinarySearch(object value, IComparer comparer) {
      // The list must already be sorted with the same comparer, or the result has no meaning. When
      // no match is found, the result is negative and is the bitwise complement of the index where
      // the value would be inserted.
      return m_arraylist.BinarySearch( value, comparer );
    }
  }
}
