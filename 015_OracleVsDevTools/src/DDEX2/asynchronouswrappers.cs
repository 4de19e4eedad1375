/*
 * Provides data-view support objects: a browse object that labels package program parameters as
 * "Parameter", and three object selectors that list indexes, synonyms and queues. Each selector
 * overrides RetrieveObjects, which takes a positional restrictions array. It first shows statement
 * tracing for the connection, then turns the array into a list of OracleDDEXRestriction values. It
 * copies that list into an array and passes it to OmoConn.GetObjects together with its own object
 * type. The result comes back by reference and is stored in the inherited QueryResult, and
 * RefreshFromDB is passed through unchanged.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
  #region Selectors

  /// <summary>
  /// Browse object for a parameter node of a package program; it reports a fixed class name and
  /// adds no properties.
  /// </summary>
  internal class OracleProviderPackageProgramParameterViewBrowseObject : OracleProviderViewBrowseObject
  {
    /// <summary>
    /// Shorthand constructor that passes a null base browse object to the three-argument form.
    /// </summary>
    public OracleProviderPackageProgramParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
      : this(itemId, hierarchy, null)
    {
    }

    public OracleProviderPackageProgramParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
      : base(itemId, hierarchy, baseBrowseObject)
    {
    }

    /// <summary>
    /// Empty, so this browse object contributes no properties of its own.
    /// </summary>
    protected override void InitializeProperties()
    {
    }

    /// <summary>
    /// Returns the same name for every instance; itemId plays no part in it.
    /// </summary>
    public override string GetClassName()
    {
      return "Parameter";
    }
  }
  
  /// <summary>
  /// Lists the indexes of one table, without the base selector's display limit.
  /// </summary>
  internal class OracleProviderTableIndexSelector : OracleProviderObjectSelector
  {
    public OracleProviderTableIndexSelector()
      : base()
    {
    }
    
    public OracleProviderTableIndexSelector(IVsDataConnection connection)
      : base(connection)
    {        
    }

    /// <summary>
    /// Returns false, so index lists are not cut to a maximum object count; the synonym and queue
    /// selectors keep the base value.
    /// </summary>
    protected override bool LimitMaxNumOfObjectsDisplayed
    {
      get { return false; }
    }

    #region Overrides
    
    /// <summary>
    /// Expects at least three restrictions: [0] owner, [1] the table that defines the index and [2]
    /// an optional index name; a shorter array throws IndexOutOfRangeException. Owner and table are
    /// added even when null, so the list always has two or three entries.
    /// </summary>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters) 
    {
      // Make sure that "Show Statement Translation" window is displayed for a given connection if a connection option is set
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));
      
      // A null index name widens the query to every index of the table.
      if (restrictions[2] != null)
      {
        restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
      }
      
      // The list is never empty here, so unlike the synonym and queue selectors the array is
      // always created.
      OracleDDEXRestriction[] ddexRestrictions = new OracleDDEXRestriction[restrictionList.Count];
      restrictionList.CopyTo(ddexRestrictions);
      QueryResult ret = null;
      int hr = 0;
      // Results come back through the ref parameters; ret becomes the selector's QueryResult.
      ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Index, ddexRestrictions, "", RefreshFromDB, ref ret, ref hr);
      QueryResult = ret;
    }
    
    #endregion
  }


    /// <summary>
    /// Lists synonyms, either for one owner or across the schemas the connection is set to include
    /// and exclude.
    /// </summary>
    internal class OracleProviderSynonymSelector : OracleProviderObjectSelector 
    {
        #region Constructors

        /// <summary>
        /// Initializes a new OracleProviderSynonymSelector.
        /// </summary>
        public OracleProviderSynonymSelector() : base() 
        {
        }

        /// <summary>
        /// Initializes a new OracleProviderSynonymSelector.
        /// </summary>
        public OracleProviderSynonymSelector(IVsDataConnection connection) : base(connection) 
        {        
        }

        #endregion
        #region Overrides
        
        /// <summary>
        /// Reads restrictions[0] as owner and restrictions[1] as synonym name, so the array needs
        /// at least two elements. The steps run in this order: tracing, dropping cached synonyms,
        /// building restrictions, adding the category filter, then the query.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters) 
        {
            // Make sure that "Show Statement Translation" window is displayed for a given connection if a connection option is set
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name); 
            // The owner is read with 'as string', so a null or non-string owner reaches
            // GetOracleUILConnectionCtx as null; the cached synonym collection of that context is
            // then discarded before querying.
            OracleUILConnCtx uilconn = ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
            uilconn.ThrowAwayCachedCollections(OracleUILConnCollectionType.Synonym);
            
            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
            
            OracleConnectionPersistentData cpd = ConnectionSupport.ConnectionPersistentData;
            
            // Without an owner the name is ignored as well: for {null, "EMP"} only the include and
            // exclude schema lists are sent.
            if (restrictions[0] == null)
            {
              restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
              restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                  restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }
            
            // The synonym category filter is added only when it exists, is enabled and has a
            // non-empty filter string.
            OracleCategoryFilter filt = cpd.CategoryFiltersDictionary[OracleFilterCategoryType.Synonyms];
            if ((filt != null) && !filt.Disabled)
            {
              String filtString = filt.FilterString;
              if ((filtString != null) && (filtString.Length > 0))
              {
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filtString));
              }
            }
            
            OracleDDEXRestriction[] ddexRestrictions = null;
            
            if (restrictionList.Count > 0)
            {
                ddexRestrictions = new OracleDDEXRestriction[restrictionList.Count];
                restrictionList.CopyTo(ddexRestrictions);
            }
            
            QueryResult ret = null;
            int hr = 0;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Synonym, ddexRestrictions, "", RefreshFromDB, ref ret, ref hr); 
            QueryResult = ret;
        } // RetrieveObjects()
        
        #endregion
    } // class OracleProviderSynonymSelector


    /// <summary>
    /// Lists queues with the same owner, name and filter rules as the synonym selector, but uses
    /// the Queues category filter and discards no cached collection first.
    /// </summary>
    internal class OracleProviderQueueSelector : OracleProviderObjectSelector 
    {
        #region Constructors

        /// <summary>
        /// Initializes a new OracleProviderQueueSelector.
        /// </summary>
        public OracleProviderQueueSelector() : base() 
        {
        }

        /// <summary>
        /// Initializes a new OracleProviderQueueSelector.
        /// </summary>
        public OracleProviderQueueSelector(IVsDataConnection connection) : base(connection) 
        {        
        }

        #endregion


        #region Overrides
        
        /// <summary>
        /// restrictions[0] is the owner and restrictions[1] the queue name; with a null owner the
        /// name is ignored and the connection's include and exclude schema lists are used.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters) 
        {
            // Make sure that "Show Statement Translation" window is displayed for a given connection if a connection option is set
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name); 
            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
            
            OracleConnectionPersistentData cpd = ConnectionSupport.ConnectionPersistentData;
            
            if (restrictions[0] == null)
            {
              restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
              restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                  restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }
            
            // Only a present, enabled filter with a non-empty string becomes a CategoryFilter
            // restriction.
            OracleCategoryFilter filt = cpd.CategoryFiltersDictionary[OracleFilterCategoryType.Queues];
            if ((filt != null) && !filt.Disabled)
            {
              String filtString = filt.FilterString;
              if ((filtString != null) && (filtString.Length > 0))
              {
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filtString));
              }
            }
            
            OracleDDEXRestriction[] ddexRestrictions = null;
            
            if (restrictionList.Count > 0)
            {
                ddexRestrictions = new OracleDDEXRestriction[restrictionList.Count];
                restrictionList.CopyTo(ddexRestrictions);
            }
            
            QueryResult ret = null;
            int hr = 0;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_Queue, ddexRestrictions, "", RefreshFromDB, ref ret, ref hr); 
            QueryResult = ret;
        } // RetrieveObjects()
        
        #endregion
    } // class OracleProviderQueueSelector

  #endregion
}
