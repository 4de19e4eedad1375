/*
 * Holds the editable state of one database synonym for a designer window and turns that state into
 * SQL through an Omo Synonym object. LaunchDocWindow finds an open doc data by an id built from
 * name, owner, type and connection, or creates and refreshes a new one, and then shows a view for
 * it. CreateNewSynonym builds an unsaved synonym with a unique default name. The properties keep
 * the user's choices in fields and fill an empty field from the Omo object on first read;
 * OnRefresh overwrites them with the stored database values. SaveAllPropertiesToOmoObject copies
 * the fields back onto the Omo object before OnSave runs create, create-or-replace or rename, and
 * before OnCreateSqlStmt renders the same statements as script text.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// The source data for a synonym designer.
  /// </summary>
  internal class OracleUILSynonymDesignerDocData : OracleUILDocDataBase
  {
                                 
    #region Constants
    /// <summary>
    /// Passed as the type part of every doc id built in this class, so the id depends on the object
    /// kind as well as on the name, owner and connection.
    /// </summary>
    internal const string TypeIDForDoc = "Synonym";
    #endregion Constants

    #region Fields
	
	/// <summary>
	/// Copy of the last caption written by UpdateCaption.
	/// </summary>
	private string             m_docWindowCaption = string.Empty;
    /// <summary>
    /// The Omo synonym being edited. Every lazy property getter reads from it,
    /// SaveAllPropertiesToOmoObject writes to it, and its State decides between create and replace.
    /// </summary>
    private Synonym            m_omoSynObj;
    /// <summary>
    /// Edited synonym name. An empty value means not loaded yet, so the SynonymName getter reloads
    /// it from the Omo object. It is the rename target in OnSave and is also used in OnSave's
    /// open-designer check.
    /// </summary>
    private string             m_synonymName = string.Empty;
    private bool               m_isPublicSynonym;
    /// <summary>
    /// Index of the chosen source object type. -1 means no type is chosen yet, and ObjectNames then
    /// returns only the synonym's current target name.
    /// </summary>
    private int                m_selectedSourceObjectTypeIndex = -1;
    private string             m_selectedOwnerSchemaName = string.Empty; 
    /// <summary>
    /// An empty value marks a local synonym. SaveAllPropertiesToOmoObject uses the remote fields
    /// only when this is non-empty.
    /// </summary>
    private string             m_selectedDblinkName = string.Empty;
    private string             m_selectedSourceObjectOwnerSchemaName = string.Empty;
    private int                m_selectedSourceObjectOwnerSchemaNameIndex = -1;
    private string             m_selectedSourceObjectTypeName = string.Empty;
    private string             m_selectedSourceObjectName = string.Empty;
    private string             m_selectedRemoteObjectOwnerSchemaName = string.Empty;
    private string             m_selectedRemoteObjectName = string.Empty;
    /// <summary>
    /// Created on first read of SupportedObjectTypes and reused after that.
    /// </summary>
    private ArrayList          m_schemaObjectTypesArrayList;
    /// <summary>
    /// Set by callers through NameChanged. It makes OnSave and OnCreateSqlStmt issue a rename, and
    /// OnSave clears it after a successful save.
    /// </summary>
    private bool               m_synNameChanged;

    #endregion Fields

    #region LaunchDocWindow
    /// <summary>
    /// Launches the Synonym Designer
    /// </summary>
    /// <returns>Returns the doc data, or null if the designer launch failed.</returns>
    internal static OracleUILSynonymDesignerDocData LaunchDocWindow(string synName, string ownerSchemaName, OracleUILConnCtx connCtx)
    {
      // Passes a null event handler, so no event connector is attached to a doc created through
      // this overload.
      return OracleUILSynonymDesignerDocData.LaunchDocWindow(synName, ownerSchemaName, connCtx, (object)null);
    }

    /// <summary>
    /// When eh is not null, it is cast with as to IOracleProviderDocumentDataEventConnector before
    /// the call. Any exception thrown inside the try, that call included, is logged and gives a
    /// null result.
    /// </summary>
    internal static OracleUILSynonymDesignerDocData LaunchDocWindow(string synName, string ownerSchemaName, OracleUILConnCtx connCtx, object eh)
    {
      // Stays null on every failure path, so callers must check for null before using the result.
      OracleUILSynonymDesignerDocData ret = null;

      //retrieve the Omo Synonym object.
      Synonym omoSyn = connCtx.GetSynonym(synName, ownerSchemaName);

      // connCtx.GetSynonym runs before this try, so its exceptions are not caught here.
      try
      {
        //initialize the Omo synonym object.
        omoSyn.Initialize();

        //get doc
        string docId = OracleUILDocDataBase.GetDocId(synName, ownerSchemaName,
                                        TypeIDForDoc, connCtx.UILConn.Id);
        // A doc already open for the same synonym and connection is reused, so repeated launches
        // share one doc data and its unsaved edits.
        ret = (OracleUILSynonymDesignerDocData)OracleUILGlobal.GetDoc(docId);

        //boolean to track whether to refresh data source.
        bool needRefresh = false;
        //check to see if the document exists.
        if (ret == null)
        {
          //else, create a new doc.
          ret = new OracleUILSynonymDesignerDocData(connCtx, synName, ownerSchemaName);
          // Attached only to a newly created doc, so the connector is hooked up once per doc data.
          if (eh != null)
          {
            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(ret, OracleProviderDocumentEventKindCode.ssNodeProperties);
          }
          //with a new doc data - we obviously need a refresh...
          needRefresh = true;
        }

        //check to see if we already have a docview.
        OracleUIVSynonymDesignerDocView ddev = null;
        // Only a reused doc can already have views. A new doc always gets a fresh view.
        if (!needRefresh)
        {
          //yes, we already have a doc view, so just bring it into focus.
          System.Collections.IList ddevs = ret.GetDocViews(typeof(OracleUIVSynonymDesignerDocView));
          // When several designer views exist, the first one is brought forward.
          if (ddevs.Count > 0) {
            ddev = (OracleUIVSynonymDesignerDocView)ddevs[0];
          }
        }
        // Reached for every new doc, and for a reused doc that has no designer view yet.
        if (ddev == null)
        {
          ddev = new OracleUIVSynonymDesignerDocView(ret);
        }

        // A reused doc is not refreshed here, so unsaved edits in an open designer are kept.
        if (needRefresh) {
          //lets refresh the data in the doc data if we created a new one.
          OracleUILDocDataRefreshEventArgs refreshed = ret.Refresh(true);
          // A fatal refresh error closes the view that was just created and returns null instead
          // of showing an empty designer.
          if (refreshed.WasFatalError) {
            ddev.VSGDocView.Close(false, false);
            ret = null;
          }
        }

        if (ret != null)
        {
          //show the designer.        
          ddev.VSGDocView.SetVisible(true, true);
        }
      }
      catch (Exception e)
      {
        //yes there is an error launching this designer...
        ret = null;
        // Logs to the debug output and to the activity log with the owner and name, then falls
        // through to return null.
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILSynonymDesignerDocData.LaunchDocWindow",
          string.Format("Synonym designer cannot be launched. Exception when " +
          "Launching Synonym Designer for synonym: {0}.{1}", ownerSchemaName, synName), 0, e);
      }
      return ret;
    }
    #endregion LaunchDocWindow

    #region Ctor/Dtor
    //constructors
    internal OracleUILSynonymDesignerDocData(OracleUILConnCtx connCtx, string synonymName, string synonymOwnerSchemaName)
      : this(connCtx, connCtx.GetSynonym(synonymName, synonymOwnerSchemaName))
    {
    }

    /// <summary>
    /// m_omoSynObj must be assigned before UpdateId and UpdateCaption, because both read its name
    /// and owner.
    /// </summary>
    internal OracleUILSynonymDesignerDocData(OracleUILConnCtx connCtx, Synonym synonym) : base(connCtx)
    {
      m_omoSynObj = synonym;
      UpdateId();
      UpdateCaption();
      this.HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Synonym_Designer" };
    }

    /// <summary>
    /// Builds an unsaved synonym in the connection's owner schema. It is not refreshed or shown;
    /// the caller shows it and saves it later.
    /// </summary>
    internal static OracleUILSynonymDesignerDocData CreateNewSynonym(OracleUILConnCtx connCtx)
    {
      string                          synonymName              = "SYNONYM"; 
      OracleUILSynonymDesignerDocData synDocData               = null;
      OracleUILConn                   conn                     = connCtx.UILConn;
      // Shows a wait cursor while the loop queries the connection for names. The cursor is not
      // reset in this method.
      System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      int                             suffix                   = 1;
      string                          syn_docId;
      
      // Increment the suffix until doc with that name does not exist.
      while ( true )
      {
        // The helper returns a name for the current suffix and writes its next suffix through the
        // out parameter. If that name already has an open doc, the returned suffix is incremented
        // and the helper is asked again, so two unsaved new synonyms never share a doc id.
        synonymName = OracleUILHelper.GetUniqueObjectName("SYNONYM", connCtx.OwnerSchemaName, conn, suffix, out suffix);
        syn_docId = GetDocId(synonymName, connCtx.OwnerSchemaName, OracleUILSynonymDesignerDocData.TypeIDForDoc, conn.Id);
        synDocData = (OracleUILSynonymDesignerDocData)OracleUILGlobal.GetDoc(syn_docId);

        // No open doc has this id, so the name is free to use for a new designer.
        if ( null == synDocData )
        {
          break;
        }
        else // synonym doc exists so increment the var. We must use local variable
        // here because we do not know if suffix will be used or not for this user.
        {
          // Raises the suffix for the next pass of the loop.
          suffix++;
        }
      }
      
      // The new Synonym is created in the connection's schema and is given a name only here.
      OmoObject synObj = new Synonym(connCtx.OmoSchema);
      synObj.Name = synonymName;
      // The owner is wrapped in double quotes, which makes Oracle keep its exact case in the
      // generated SQL. The target owner defaults to the same schema.
      synObj.OwnerSchemaName = "\"" + connCtx.OwnerSchemaName + "\"";
      ((Synonym)synObj).ObjectOwner = "\"" + connCtx.OwnerSchemaName + "\"";

      // Goes through the constructor, so the id and caption are built from this generated name.
      OracleUILSynonymDesignerDocData nDoc = new OracleUILSynonymDesignerDocData(connCtx, (Synonym)synObj);
      return nDoc;

    }

    /// <summary>
    /// Dispose method
    /// </summary>
    /// <param name="disposing">True if it disposing of managed resources</param>
    protected override void Dispose(bool disposing)
    {
      // The IsDisposed check makes a second Dispose call do nothing. The fields are dropped before
      // the base class releases its own resources.
      if (this.IsDisposed == false)
      {
        m_omoSynObj = null;
        m_docWindowCaption = null;
        m_synonymName = null;
        m_selectedOwnerSchemaName = null; 
        m_selectedDblinkName = null;
        m_selectedSourceObjectOwnerSchemaName = null;
        m_selectedSourceObjectTypeName = null;
        m_selectedSourceObjectName = null;
        m_selectedRemoteObjectOwnerSchemaName = null;
        m_selectedRemoteObjectName = null;
        m_schemaObjectTypesArrayList = null;
        base.Dispose(disposing);
      }
    }
    #endregion Ctor/Dtor

    #region Properties


    /// <summary>
    /// Gets the OMO view object which is a Synonym object.
    /// </summary>
    public Synonym OmoSynObj
    {
      get
      {
        // Returns the shared instance, so any change made by a caller goes straight into the SQL
        // that is saved.
        return m_omoSynObj;
      }
    }

    /// <summary>
    /// dirty property.
    /// </summary>
    private bool m_onlyNameChanged = true;
    //we need to track this since when the designer is saved, we only issue a SQL for Rename
    //if the only change in designer is Name.
    public override bool IsNew
    {
      get
      {
        // Whether the synonym is new comes only from the Omo object's state. After a successful
        // create, the refresh makes it false.
        if (m_omoSynObj.State == ObjectState.New)
        {
          return true;
        }
        return false;
      }
      // Assigned values are ignored, because IsNew is always derived from the Omo object's state.
      set
      {
      }
    }

   
    
    /// <summary>
    /// Gets the list of Object Types Supported by this designer for type comboboxes.
    /// </summary>
    internal ArrayList SupportedObjectTypes
    {
      get
      {
        // Built once. The twelve entries are in the same order as the cases that ObjectNames
        // handles for the selected type index.
        if (m_schemaObjectTypesArrayList == null)
        {
          m_schemaObjectTypesArrayList = new ArrayList();
          m_schemaObjectTypesArrayList.Add("TABLE");
          m_schemaObjectTypesArrayList.Add("VIEW");
          m_schemaObjectTypesArrayList.Add("PROCEDURE");
          m_schemaObjectTypesArrayList.Add("FUNCTION");
          m_schemaObjectTypesArrayList.Add("PACKAGE");
          m_schemaObjectTypesArrayList.Add("SYNONYM");
          m_schemaObjectTypesArrayList.Add("PUBLIC SYNONYM");
          m_schemaObjectTypesArrayList.Add("SEQUENCE");
          m_schemaObjectTypesArrayList.Add("JAVA CLASS");
          m_schemaObjectTypesArrayList.Add("TYPE");
          m_schemaObjectTypesArrayList.Add("QUEUE");
          m_schemaObjectTypesArrayList.Add("QUEUE TABLE");
          
        }
        return m_schemaObjectTypesArrayList;
      }
    }

    internal string[] UserSchemaNames
    {
      get
      {
        // Asks the connection context on every read; the result is not cached.
        return ConnCtx.GetSchemasForDisplay();
      }
    }

    // Owner Schema Name
    internal string OwnerSchemaName
    {
      get
      {
        // Reads and fills the same field as SelectedOwnerSchemaName, so both properties always
        // return the same value.
        if (m_selectedOwnerSchemaName.Equals(string.Empty) &&  m_omoSynObj != null )
        {
          m_selectedOwnerSchemaName = m_omoSynObj.OwnerSchemaName;
        }
        return m_selectedOwnerSchemaName;
      }

    }

    // List of Object Names for the above 2 types
    internal ArrayList ObjectNames
    {
      get
      {
         // A new list is built and the connection is queried on every read, so the result reflects
         // the current type index and owner selection.
         ArrayList objectNames = new ArrayList();
          Oracle.Management.Omo.CollectionBase coll;
          try
          {
            coll = null;
            // Each case fetches one kind of object from the connection and keeps only those whose
            // owner is the selected source owner.
            switch (m_selectedSourceObjectTypeIndex)
            {
              case (int)(OracleSchemaObjectTypes.Tables):
                coll = ConnCtx.UILConn.OmoConn.GetTables(false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.Views):
                coll = ConnCtx.UILConn.OmoConn.GetViews(false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.StoredProcedures):
                coll = ConnCtx.UILConn.OmoConn.GetStoredProcedures(false, false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.Functions):
                coll = ConnCtx.UILConn.OmoConn.GetFunctions(false, false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.Packages):
                coll = ConnCtx.UILConn.OmoConn.GetPackages(false, false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
              break;
              case (int)(OracleSchemaObjectTypes.Synonyms):
                  coll = ConnCtx.UILConn.OmoConn.GetSynonyms(false, false).
                    CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              // Public synonyms are always filtered by the PUBLIC owner and ignore the selected
              // owner.
              case (int)(OracleSchemaObjectTypes.PublicSynonyms):
                  coll = ConnCtx.UILConn.OmoConn.GetSynonyms(false, false).
                    CreateCollectionView(new OmoCollectionObjectOwnerPredicate("PUBLIC"));
                break;
              case (int)(OracleSchemaObjectTypes.Sequences):
                  coll = ConnCtx.UILConn.OmoConn.GetSequences(false, false).
                    CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.JavaClasses):
                coll = ConnCtx.UILConn.OmoConn.GetJavaClasses(false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.Types):
                  coll = ConnCtx.UILConn.OmoConn.GetObjectTypes(false, false,false).
                    CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                // Types merges object types and collection types into one list and returns early,
                // skipping the common loop below.
                foreach (OmoObject omoObj in coll)
                {
                  objectNames.Add(omoObj.Name);
                }
                Oracle.Management.Omo.CollectionBase coll1 = ConnCtx.UILConn.OmoConn.GetCollectionTypes(false, false, false).
                  CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                foreach (OmoObject omoObj in coll1)
                {
                  objectNames.Add(omoObj.Name);
                }
                return objectNames;
              case (int)(OracleSchemaObjectTypes.Queues):
                  coll = ConnCtx.UILConn.OmoConn.GetQueues(false, false).
                    CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              case (int)(OracleSchemaObjectTypes.QueueTables):
                  coll = ConnCtx.UILConn.OmoConn.GetQueueTables(false, false).
                    CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_selectedSourceObjectOwnerSchemaName));
                break;
              // With no type chosen, the list holds only the synonym's current target name, or
              // nothing when that name is null or empty.
              case -1:
                  if (m_omoSynObj != null && m_omoSynObj.ObjectName != null && m_omoSynObj.ObjectName.Length > 0)
                  {
                    objectNames.Add(m_omoSynObj.ObjectName);
                  }
                  return objectNames;
            }
            // coll stays null when the index matches no case, and the list is then returned empty.
            if (coll != null)
            {
              foreach (OmoObject omoObj in coll)
              {
                objectNames.Add(omoObj.Name);
              }
            }
          }
          catch (Exception exp)
          {
            // The assert stops only debug builds. Callers then get whatever names were added
            // before the failure.
            OracleSVCDbg.Assert(false);
            OracleSVCDbg.WriteLine(exp);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                string.Format("OracleUILSynonymDesignerDocData.ObjectNames for synonym designer: {0}", this.Caption),
              string.Format("Exception when getting objectnames for objectTypeindex {0}", m_selectedSourceObjectTypeIndex), 0, exp);
          }
          return objectNames;
        }
      }

    internal ArrayList DatabaseLinks
    {
      get
      {
        ArrayList dblinks = new ArrayList();
        try
        {
          // Links owned by the connection's own schema are listed by name alone, and others as
          // owner.name; for example link L1 owned by HR, seen from schema SCOTT, appears as HR.L1.
          // string.Compare is case-sensitive here.
          DatabaseLinkCollection coll = ConnCtx.UILConn.OmoConn.GetDatabaseLinks(false, false);
          foreach (DatabaseLink dbObj in coll)
          {
            if (string.Compare(dbObj.OwnerSchemaName, ConnCtx.OwnerSchemaName) == 0)
            {
              dblinks.Add(dbObj.Name);
            }
            else
            {
              dblinks.Add(dbObj.OwnerSchemaName + "." + dbObj.Name);
            }
          }
        }
        catch (Exception exp)
        {
          OracleSVCDbg.WriteLine(exp);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            string.Format("OracleUILSynonymDesignerDocData.DatabaseLinks for synonym designer: {0}", this.Caption),
            "Exception when getting database links", 0, exp);

        }
        return dblinks;
      }
    }

    // Synonym Name
    internal string SynonymName
    {
      get
      {
        // Filled from the Omo object only while the field is empty; after that the edited value
        // wins.
        if (m_synonymName.Equals(string.Empty) && m_omoSynObj != null)
        {
          m_synonymName = m_omoSynObj.Name;
        }
        return m_synonymName;
      }
      set
      {
        // Does not set NameChanged, so callers must raise that flag themselves for a rename to be
        // issued.
        m_synonymName = value;

      }
    }

    // DbLink Selected Name
    internal string SelectedDBLinkName
    {
      get
      {
        // When the Omo object has no link, this stays whatever the Omo object holds and is read
        // again on the next call.
        if (m_selectedDblinkName.Equals(string.Empty) && m_omoSynObj != null)
        {
          m_selectedDblinkName = m_omoSynObj.DBLink;
        }
        return m_selectedDblinkName;
      }

      set
      {
        m_selectedDblinkName =  value;
      }

    }
    
    /// <summary>
    /// Stored for the designer view. Nothing in this class reads it.
    /// </summary>
    internal int SelectedSourceObjectOwnerSchemaNameIndex
    {
      get
      {
        return m_selectedSourceObjectOwnerSchemaNameIndex;
      }
      set
      {
        m_selectedSourceObjectOwnerSchemaNameIndex = value;
      }
    }


    // Selected Schema Type(Tables, Views)
    internal int SelectedSourceObjectTypeIndex
    {
      // Compared against OracleSchemaObjectTypes values in ObjectNames; -1 selects the
      // current-target case.
      get
      {
        return m_selectedSourceObjectTypeIndex;
      }
      set
      {
        m_selectedSourceObjectTypeIndex = value;
      }
    }

    // Selected Synonym's owner Schema Name
    internal string SelectedOwnerSchemaName
    {
      get
      {
        // Shares its field with OwnerSchemaName.
        if (m_selectedOwnerSchemaName.Equals(string.Empty) && m_omoSynObj != null)
        {
          m_selectedOwnerSchemaName = m_omoSynObj.OwnerSchemaName;
        }
        return m_selectedOwnerSchemaName;
      }

      set
      {
        m_selectedOwnerSchemaName = value;
      }
    }


    // Selected Source Object's Owner Schema Name In case of non - dblink
    internal string SelectedSourceObjectOwnerSchemaName
    {
      get
      {
        // Filled from the Omo object's target owner, whether or not the synonym uses a database
        // link.
        if (m_selectedSourceObjectOwnerSchemaName.Equals(string.Empty) && m_omoSynObj != null)
        {
          m_selectedSourceObjectOwnerSchemaName = m_omoSynObj.ObjectOwner;
        }
        return m_selectedSourceObjectOwnerSchemaName;
      }

      set
      {
        m_selectedSourceObjectOwnerSchemaName = value;
      }
    }

    // Selected Source Object Type Name
    internal string SelectedSourceObjectTypeName
    {
      get
      {
        if (m_selectedSourceObjectTypeName.Equals(string.Empty) && m_omoSynObj != null)
        {
          // Filled from the Omo object's target type on first read.
          m_selectedSourceObjectTypeName = m_omoSynObj.ObjectType;
        }
        return m_selectedSourceObjectTypeName;
      }

      set
      {
        m_selectedSourceObjectTypeName = value;
      }
    }

    // Selected Source Object Name
    internal string SelectedSourceObjectName
    {
      get
      {
        if (m_selectedSourceObjectName.Equals(string.Empty) && m_omoSynObj != null)
        {
          // Filled from the Omo object's target name on first read.
          m_selectedSourceObjectName = m_omoSynObj.ObjectName;
        }
        return m_selectedSourceObjectName;
      }

      set
      {
        m_selectedSourceObjectName = value;
      }
    }

    // Selected Remote Object Name In case of no -  dblink
    internal string SelectedRemoteObjectName
    {
      get
      {
        // Filled from the Omo object only when the stored synonym has a database link; otherwise
        // it stays empty until set.
        if (m_selectedRemoteObjectName.Equals(string.Empty) && m_omoSynObj != null && !m_omoSynObj.DBLink.Equals(string.Empty))
        {
          m_selectedRemoteObjectName = m_omoSynObj.ObjectName;
        }
        return m_selectedRemoteObjectName;
      }
      set
      {
        m_selectedRemoteObjectName = value;
      }
    }

    // Selected Remote Object Owner Schema Name In case of no - dblink
    internal string SelectedRemoteObjectOwnerSchemaName
    {
      get
      {
        // Same rule as SelectedRemoteObjectName: filled only for a synonym with a database link.
        if (m_selectedRemoteObjectOwnerSchemaName.Equals(string.Empty) && m_omoSynObj != null && !m_omoSynObj.DBLink.Equals(string.Empty))
        {
          m_selectedRemoteObjectOwnerSchemaName = m_omoSynObj.ObjectOwner;
        }
        return m_selectedRemoteObjectOwnerSchemaName;
      }
      set
      {
        m_selectedRemoteObjectOwnerSchemaName = value;
      }
    }

    //Is Public Synonym
    internal bool IsPublicSynonym
    {
      get
      {
        // Returns the value set through the setter, or the one loaded from the synonym object on
        // refresh.
        return m_isPublicSynonym;
      }

      set
      {
        m_isPublicSynonym = value;
      }
    }

    //Is Name changed
    internal bool NameChanged
    {
      get
      {
        return m_synNameChanged;
      }
      // Read by OnSave and OnCreateSqlStmt to decide whether a rename statement is emitted.
      set
      {
        m_synNameChanged = value;
      }
    }

    /// <summary>
    /// Starts true and is reset to true after a successful save. When it is false, a
    /// create-or-replace runs before the rename.
    /// </summary>
    internal bool OnlyNameChanged
    {
      get
      {
        return this.m_onlyNameChanged;
      }
      set
      {
        m_onlyNameChanged = value;
      }
    }
    #endregion Properties

    #region OnFunctions 

    #region UpdateIDCaptions

    // Refreshes the Id of the docdata
    private void UpdateId()
    {
      // Built from the Omo object's stored name and owner, not from the edited fields, so the id
      // follows the database object until a save refreshes it.
      this.Id = OracleUILDocDataBase.GetDocId(m_omoSynObj.Name, m_omoSynObj.OwnerSchemaName, TypeIDForDoc, ConnCtx.UILConn.Id);
      m_ownerSchemaNameUsedInIDCaption = m_omoSynObj.OwnerSchemaName;
      m_objectNameUsedInIDCaption = m_omoSynObj.Name;
    }


    /// <summary>
    /// Updates the Caption text.
    /// </summary>
    public void UpdateCaption()
    {
      Caption = string.Format("ORACLE://{0}/{1}/{2}/{3}", ConnCtx.UILConn.Name,
              OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn), m_omoSynObj.OwnerSchemaName, m_omoSynObj.Name);
      m_docWindowCaption = Caption;
    }
    #endregion UpdateIDCaptions

    #region UpdateNodePath
    private void UpdateNodePath()
    { 
    }
    #endregion UpdateNodePath

    #region OnRefresh
    /// <summary>
    /// Only an existing synonym is reloaded. A new one keeps the user's unsaved values.
    /// </summary>
    protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      try
      {
        if (m_omoSynObj.State == ObjectState.Existing)
        {
          // The Omo object is reloaded first, so the fields set below copy current database
          // values.
          RefreshDBObject(eventArgs);

          // Set default are only previously persisted data.
          m_isPublicSynonym = m_omoSynObj.IsPublic;
          m_synonymName = m_omoSynObj.Name;
          m_selectedOwnerSchemaName = m_omoSynObj.OwnerSchemaName;
          // A synonym with a database link fills the remote fields and clears the local source
          // fields. A local synonym does the reverse, so only one set is ever populated.
          if (!m_omoSynObj.DBLink.Equals(string.Empty))
          {
            m_selectedSourceObjectOwnerSchemaName = string.Empty;
            m_selectedSourceObjectTypeName = string.Empty;
            m_selectedSourceObjectName = string.Empty;
            m_selectedDblinkName = m_omoSynObj.DBLink;
            m_selectedRemoteObjectOwnerSchemaName = m_omoSynObj.ObjectOwner;
            m_selectedRemoteObjectName = m_omoSynObj.ObjectName;
          }
          else
          {
            m_selectedDblinkName = string.Empty;
            m_selectedRemoteObjectOwnerSchemaName = string.Empty;
            m_selectedRemoteObjectName = string.Empty;
            m_selectedSourceObjectOwnerSchemaName = m_omoSynObj.ObjectOwner;
            m_selectedSourceObjectTypeName = m_omoSynObj.ObjectType;
            m_selectedSourceObjectName = m_omoSynObj.ObjectName;
          }
        }
      }
      catch (System.Exception refreshExp)
      {

        OracleSVCDbg.WriteLine(refreshExp);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
               string.Format("OracleUILSynonymDesignerDocData.OnRefresh for synonym designer: {0}", this.Caption),
          string.Format("Exception when refreshing synonym object: {0}.{1}", m_omoSynObj.OwnerSchemaName, m_omoSynObj.Name), 0, refreshExp);
        // Reports the failure through the refresh event args instead of throwing.
        OnRefreshError(eventArgs, new OracleUILDocDataError(this,
          OracleUILDocDataError.ErrorType.otherError, refreshExp.Message, null, false, refreshExp, false));

      }
    }
    #endregion OnRefresh

    #region OnSave
    /// <summary>
    /// Returns true only after the statements run and the id and caption are rebuilt. Every error
    /// path returns false, except general exceptions, which are rethrown.
    /// </summary>
    public override bool OnSave(OracleUILDocDataSaveArgs args)
    {
      bool bret = false;
      // A clean document returns false without touching the database.
      if (IsDirty == false)
        return bret;

      string whyever;
      // Checks the id built from the edited name and owner, so saving under a name whose designer
      // is already open is refused with the message returned in whyever.
      if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId( m_synonymName, m_selectedOwnerSchemaName, 
        OracleUILSynonymDesignerDocData.TypeIDForDoc, ConnCtx.UILConn.Id), out whyever, this))
      {
        OnSaveError(new OracleUILDocDataSaveEventArgs(this, args),
          new OracleUILDocDataError(this, OracleUILDocDataError.ErrorType.otherError, whyever, null, false, null, false));
        return false;
      }

      string eeName = "OracleUILSynDesignerDocData.OnSave";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
     eeName, string.Format("Begin saving changes for synonym designer: {0}", this.Caption), 0, null);

      try
      {
        try
        {
          // The connection is opened before any SQL runs. If that fails, a save error is raised
          // and false is returned.
          ConnCtx.UILConn.Open();
        }
        catch (System.Exception conerexp)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          eeName, string.Format("Exception Connection Error for synonym designer: {0}", this.Caption), 0, conerexp);
          OnSaveError(new OracleUILDocDataSaveEventArgs(this, args),
          new OracleUILDocDataError(this, OracleUILDocDataError.ErrorType.saveError,
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
          OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)), null, false, conerexp, false));
          return bret;
        }

        try
        {
        #region Create or Replace or Rename
        try
        {
          //apply data to the omo object
          SaveAllPropertiesToOmoObject();
          //issue our command
          if (m_omoSynObj.State == ObjectState.New)
          {
            //New so we only create
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( 
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
              OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn), m_omoSynObj.OwnerSchemaName + "." + m_omoSynObj.Name));
            // The statement is written to the output pane before it runs, so it is shown even when
            // execution fails.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoSynObj.GetCreateSQL(this.OracleUILConn.AppendSchemaName));
            m_omoSynObj.Create(OracleUILConn.AppendSchemaName);
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
          }
          else if (NameChanged && !IsNew)
          {
            // This branch runs only for a synonym already in the database. The new name is quoted
            // unless the user typed the quotes. Other edits are applied by create-or-replace on the
            // stored name before the rename statement is issued.
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering),
              OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn), m_omoSynObj.OwnerSchemaName + "." + m_omoSynObj.Name));
            // When the name is the only change, only the rename statement is run.
            if (!OnlyNameChanged)
            {
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoSynObj.GetCreateOrReplaceSQL(this.OracleUILConn.AppendSchemaName));
              m_omoSynObj.CreateOrReplace(OracleUILConn.AppendSchemaName);
            }
            // The rename target is quoted unless the user already typed the quotes, so mixed-case
            // names are kept as typed.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoSynObj.GetRenameSQL(AddQuotesToVar(m_synonymName), this.OracleUILConn.AppendSchemaName));
            m_omoSynObj.Rename(AddQuotesToVar(m_synonymName), this.OracleUILConn.AppendSchemaName);
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

          }
          else
          {
            //Replace
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacing),
              OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn), m_omoSynObj.OwnerSchemaName + "." + m_omoSynObj.Name));
            // An existing synonym without a rename is rewritten in place by create-or-replace.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoSynObj.GetCreateOrReplaceSQL(this.OracleUILConn.AppendSchemaName));
            m_omoSynObj.CreateOrReplace(OracleUILConn.AppendSchemaName);
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
          }
        }
        catch (Exception tableEditError)
        {
          OracleSVCDbg.WriteLine(tableEditError);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            string.Format("OracleUILSynonymDesignerDocData.OnSave for synonym designer: {0}", this.Caption),
            "Exception when creating new synonym or replacing existing synonym", 0, tableEditError);
          
          // The failed message and the exception text are written to the output pane.
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(tableEditError.Message);

          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(tableEditError.Message,
            new object[0]), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          }
          // SaveAllPropertiesToOmoObject has already overwritten the Omo object's properties.
          // Reloading it makes it match the database again after the failed statement.
          if (m_omoSynObj.State == ObjectState.Existing)
          {
            OracleUILDocDataRefreshEventArgs refreshed = new OracleUILDocDataRefreshEventArgs(this, new OracleUILDocDataRefreshArgs());
            RefreshDBObject(refreshed);
          }

          

          // The dirty flags are left set, so the user can correct the values and save again.
          return bret; //failed.
        }

        #endregion Create or Replace or Rename

        //refresh
        Refresh(true);

        //clear dirty
        m_onlyNameChanged = true;
        // The flags are reset only after the refresh, so a later edit starts a fresh change cycle.
        NameChanged = false;

        #region Update Caption
        try
        {
          // The id and caption are rebuilt from the refreshed Omo name, so the window follows a
          // rename. bret becomes true only here.
          UpdateId();
          UpdateCaption();

          bret = true;
        }
        catch (Exception  dbException)
        {
          OracleSVCDbg.WriteLine(dbException);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            string.Format("OracleUILSynonymDesignerDocData.OnSave for synonym designer: {0}", this.Caption),
            "Exception when updating caption for synonym designer", 0, dbException);
        }

        #endregion Update Caption
        }
        catch (Exception gennew)
        {
          //handle error saving.
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(gennew.Message);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            string.Format("OracleUILSynonymDesignerDocData.OnSave for synonym designer: {0}", this.Caption),
            "Exception when saving changes to database", 0, gennew);
        
          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(gennew.Message,
            new object[0]), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          }

        }
      }
      catch (OracleIntEx opExp)
      {
        // Logged only. Control then continues to the footer and exit log, and false is returned.
        OracleSVCDbg.WriteLine(opExp);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUILSynonymDesignerDocData.OnSave for synonym designer: {0}", this.Caption),
          "Exception when saving changes to database", 0, opExp);

      }
      catch (Exception exp)
      {
        // The footer is written before the rethrow, because the code at the end of the method is
        // skipped on this path.
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUILSynonymDesignerDocData.OnSave for synonym designer: {0}", this.Caption),
          "Exception when saving changes to database", 0, exp);

        throw exp;
      }

      // Reached on success and on every caught failure that is not rethrown.
      OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
     eeName, string.Format("End saving changes for synonym designer: {0}", this.Caption), 0, null);

      return bret;
    }
    #endregion OnSave


    #region OnCreateSqlStmt

    /// <summary>
    /// Renders the same choice as OnSave without running anything. For an existing synonym whose
    /// name changed along with other values, the result is the replace statement and ";", then a
    /// line break, then the rename statement and ";". A clean doc returns an empty builder.
    /// </summary>
    public override StringBuilder OnCreateSqlStmt(out string errorMessage) 
    {
      errorMessage = string.Empty;
      StringBuilder sb = new StringBuilder(1024);
      if (this.IsDirty)
      {
        // Runs before the SQL is generated, so the Omo object already holds the pending edits even
        // though nothing is executed.
        SaveAllPropertiesToOmoObject();
        try
        {
          if (m_omoSynObj.State == ObjectState.Existing)
          {
            if (!this.OnlyNameChanged)
            {
              sb.Append(m_omoSynObj.GetCreateOrReplaceSQL(OracleUILConn.AppendSchemaName));
              sb.Append(";");
            }
            if (NameChanged)
            {
              if (!this.OnlyNameChanged)
              {
                sb.Append("\r\n");
              }
              sb.Append(m_omoSynObj.GetRenameSQL(AddQuotesToVar(m_synonymName), OracleUILConn.AppendSchemaName));
              sb.Append(";");
            }
          }
          else
          {
            sb.Append(m_omoSynObj.GetCreateSQL(OracleUILConn.AppendSchemaName));
            sb.Append(";");
          }
        }
        catch (Exception createExp)
        {
          // The error text is returned to the caller, together with any statements appended before
          // the failure.
          errorMessage = createExp.Message;
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            string.Format("OracleUILSynonymDesignerDocData.OnCreateSqlStmt for synonym designer: {0}", this.Caption),
            "Exception when generating create or replace SQL statements for synonym", 0, createExp);
        }

      }
      return sb;
    }

    /// <summary>
    /// Wraps a name in double quotes unless it already starts and ends with one; for example emp
    /// becomes "emp", and "Emp" is returned unchanged.
    /// </summary>
    internal string AddQuotesToVar(string s)
    {
      if (s.StartsWith("\"") && s.EndsWith("\""))
      {
        return s;
      }
      else
      {
        return "\"" + s + "\"";
      }
    }


    #endregion OnCreateSqlStmt

    #region SaveAllPropertiesToOmoObject
    /// <summary>
    /// Updates the properties into the omo object any pending data.
    /// </summary>
    private void SaveAllPropertiesToOmoObject()
    {
      // Copies the edited values onto the Omo object, so its SQL generators see them. It must run
      // before any create, replace or rename SQL is built.
      m_omoSynObj.IsPublic = m_isPublicSynonym;
      // Remote names go through ConvertSchemaName, which takes the connection's case-preserving
      // setting; local names are always quoted.
      if (!m_selectedDblinkName.Equals(string.Empty))
      {
        m_omoSynObj.DBLink = m_selectedDblinkName;

        m_omoSynObj.ObjectOwner =  OracleUILHelper.ConvertSchemaName(m_selectedRemoteObjectOwnerSchemaName, OracleUILHelper.PreserveCase(ConnCtx));
        m_omoSynObj.ObjectName = OracleUILHelper.ConvertSchemaName(m_selectedRemoteObjectName, OracleUILHelper.PreserveCase(ConnCtx));
      }
      else
      {
        // Clearing the link turns the synonym into a local one that points at the selected source
        // object.
        m_omoSynObj.DBLink = string.Empty;
        m_omoSynObj.ObjectOwner = AddQuotesToVar(m_selectedSourceObjectOwnerSchemaName);
        m_omoSynObj.ObjectName = AddQuotesToVar(m_selectedSourceObjectName);
      }

      //Set the name alone if the synonym is new . We dont want to change the higher staged SQL ! 
      if (m_omoSynObj.State == ObjectState.New)
      {
        // Only a new synonym takes the edited name and owner here. An existing one keeps its
        // stored name, so the replace statement targets it and the rename statement applies the
        // new name.
        m_omoSynObj.Name = AddQuotesToVar(m_synonymName);
        m_omoSynObj.OwnerSchemaName = AddQuotesToVar(m_selectedOwnerSchemaName);
      }
    }
    #endregion SaveAllPropertiesToOmoObject 

    #endregion OnFunctions


    #region OnRefreshDBObject
    public override OracleUILObjectType ObjectType
    {
      // Identifies this doc data as a synonym designer to the base class.
      get { return OracleUILObjectType.Synonym; }
    }

    public override String GetObjectName()
    {
      // Returns the edited name, which can differ from the stored name until a save completes.
      return m_synonymName;
    }

    /// <summary>
    /// Method to refresh synonym object
    /// </summary>
    public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      try
      {
        // Only a synonym that already exists in the database is reloaded. The Omo object is
        // initialized the first time it is needed and refreshed after that.
        if (m_omoSynObj.State == ObjectState.Existing)
        {
          if (!m_omoSynObj.IsInitialized)
          {
            m_omoSynObj.Initialize();
          }
          m_omoSynObj.Refresh();
        }
      }
      catch (Exception refreshExp)
      {

        OracleSVCDbg.WriteLine(refreshExp);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
               string.Format("OracleUILSynonymDesignerDocData.OnRefreshDbObject for synonym designer: {0}", this.Caption),
          string.Format("Exception when refreshing synonym object: {0}.{1}", m_omoSynObj.OwnerSchemaName, m_omoSynObj.Name), 0, refreshExp);
        // Rethrown after logging, so the calling refresh path, such as OnRefresh's catch, sees the
        // failure.
        throw refreshExp;
      }

    }
    #endregion OnRefreshDBObject

  }
}
