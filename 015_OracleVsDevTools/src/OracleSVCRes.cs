/*
 * Looks up localized strings, Explorer node image lists, bitmaps and project icons from the
 * assembly's embedded resources. All state is static and shared: Initialize stores a UI culture
 * built from a locale id, and Cleanup releases the resource managers and clears that culture.
 * Every getter must run between those two calls. Each getter first checks the initialized flag
 * through OracleSVCDbg.ThrowIf and sets the calling thread's UI culture to the stored one, so
 * name-only lookups resolve in that language. It then creates its resource manager on first use
 * and maps an enum id to a resource name. One manager serves strings; a second is shared by
 * GetImageList, GetProjIcon, GetBitmap and, through GetBitmap, GetIcon.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.IO;
  using System.Threading;
  using System.Windows.Forms;
  using System.Drawing;
  using System.ComponentModel.Design;
  using Microsoft.Win32;

  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Shell.Interop;

  /// <summary>
  /// Resource management class.
  /// </summary>
  public class OracleSVCRes
  {
    /// <summary>
    /// String resource base name for string resources
    /// </summary>
    private const string StringResourceBaseName = "Oracle.VsDevTools.OraVsObjStr";

    /// <summary>
    /// Image resource base name for image resources
    /// </summary>
    private const string ImageResourceBaseName = "Oracle.VsDevTools.src.OracleVsObjects.OracleVsResources.OraVsObjImg";

    /// <summary>
    /// Prefix string for a string resource id
    /// </summary>
    private const string PrefixString = "Str";

    /// <summary>
    /// Prefix string for a bitmap resource id
    /// </summary>
    private const string PrefixBitmap = "Bmp";

    /// <summary>
    /// Has the class been initialized?
    /// </summary>
    private static bool m_initialized = false;

    /// <summary>
    /// String resources
    /// </summary>
    private static System.Resources.ResourceManager m_stringResMgr;
    
    /// <summary>
    /// Icon resources
    /// </summary>
    private static System.Resources.ResourceManager m_imgResMgr;

    /// <summary>
    /// The UI culture from the IVsShell
    /// </summary>
    private static System.Globalization.CultureInfo m_uiCulture;

    /// <summary>
    /// Initialize the resource manager
    /// </summary>
    /// <param name="lcid">The locale id of the UI culture</param>
    static public void Initialize(int lcid)
    {
      // A second call before Cleanup is ignored, so changing the culture takes Cleanup followed by
      // Initialize with the new locale id.
      if (m_initialized)
        return;

      // The CultureInfo constructor throws for a locale id the platform does not know. Because the
      // flag is set only after this line, such a failure leaves the class uninitialized and the
      // next Initialize tries again.
      m_uiCulture = new System.Globalization.CultureInfo(lcid);
      // Both managers are left null so that the first lookup of each kind creates them; Initialize
      // itself loads no resources.
      m_stringResMgr = null;
      m_imgResMgr = null;
      m_initialized = true;
    }

    /// <summary>
    /// Cleanup
    /// </summary>
    static public void Cleanup()
    {
      // Calling this before Initialize, or twice, only finds null managers and leaves the flag
      // false, because each release is guarded by a null check.
      m_uiCulture = null;
      if(m_stringResMgr != null)
      {
        // ReleaseAllResources closes the resource sets this manager has loaded. The field is then
        // nulled, so the next lookup after a new Initialize builds a fresh manager.
        m_stringResMgr.ReleaseAllResources();
        m_stringResMgr = null;
      }
      if(m_imgResMgr != null)
      {
        m_imgResMgr.ReleaseAllResources();
        m_imgResMgr = null;
      }
      // Clearing the flag lets the next Initialize take effect. Any getter called before then
      // fails its initialized check.
      m_initialized = false;
    }

    /// <summary>
    /// Get a string resource.
    /// </summary>
    /// <param name="str">The resource id</param>
    static public string GetString(OracleRESStr str)
    {
      // The same two steps open every getter: a guard on the initialized state, then alignment of
      // the thread culture.
      OracleSVCDbg.ThrowIf(!m_initialized);

      // ResourceManager.GetString(name) and GetObject(name) without a culture argument look up
      // against the thread's CurrentUICulture, which makes lookups follow the stored culture.
      // CultureInfo does not overload !=, so this compares references and replaces even an equal
      // but distinct instance. The change stays on the calling thread after the method returns.
      if (Thread.CurrentThread.CurrentUICulture != m_uiCulture)
        Thread.CurrentThread.CurrentUICulture = m_uiCulture;

      // ExplorerWindow is served with the ServerExplorer text. Remapping before the name is built
      // means only the ServerExplorer entry has to exist.
      if (str == OracleRESStr.ExplorerWindow)
        str = OracleRESStr.ServerExplorer;

      //====================================
      // Build the string resource name
      //====================================
      string resName = PrefixString + str.ToString();

      //=============================
      // Get the string resource
      //=============================
      if (m_stringResMgr == null)
      {
        try
        {
          // The manager is created on the first string request only. If construction throws, the
          // exception is logged and an empty string is returned; the field stays null, so the next
          // call tries again.
          m_stringResMgr = new System.Resources.ResourceManager(
            StringResourceBaseName, typeof(OracleSVCRes).Assembly);
        }
        catch(Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          return string.Empty;
        }
      }

      // resName is the prefix plus the enum member name, for example ServerExplorer becomes
      // StrServerExplorer. A numeric value that matches no enum member yields its digits instead,
      // as in Str42.
      string res = m_stringResMgr.GetString(resName);
      // A missing entry gives an empty string rather than null, matching the creation-failure
      // path. As a result, this method never returns null.
      if (res == null) 
        return string.Empty;
      
      // This entry is formatted with the ServerExplorer text as argument 0 and the literal strings
      // "{0}" and "{1}" as arguments 1 and 2, which shifts placeholders down for a later Format by
      // the caller. For example, "{1} removed from {0} ({2})" becomes "{0} removed from Server
      // Explorer ({1})". The recursive call runs the same preamble and lookup for ServerExplorer.
      if (str == OracleRESStr.MsgDisplayObjectDeleted)
        return string.Format(res, GetString(OracleRESStr.ServerExplorer), "{0}", "{1}");

      return res;
    }

    /// <summary>
    /// Get the image list.
    /// </summary>
    /// <param name="bmp">The image list resource id</param>
    static public ImageList GetImageList(OracleRESBmp bmp)
    {
      // This is the same guard and culture alignment as in GetString.
      OracleSVCDbg.ThrowIf(!m_initialized);

      if (Thread.CurrentThread.CurrentUICulture != m_uiCulture)
        Thread.CurrentThread.CurrentUICulture = m_uiCulture;

      //==================================
      // we need to get the icon list
      //==================================
      switch (bmp)
      {
        //==================================
        // ObjExplore icon list 
        //==================================
        case OracleRESBmp.OENodes:
        {
          // The image manager is shared with GetProjIcon and GetBitmap, and whichever runs first
          // creates it. If creation fails here, the exception is logged and null is returned
          // instead of a list.
          if (m_imgResMgr == null)
          {
            try
            {
              m_imgResMgr = new System.Resources.ResourceManager(
                ImageResourceBaseName, typeof(OracleSVCRes).Assembly);
            }
            catch (Exception ex)
            {
              OracleSVCDbg.WriteLine(ex);
              return null;
            }
          }

          // Both locals are declared once and reused for every enum value in the loop below.
          string bitmapName = null;
          object o = null;

          // Create our image list
          ImageList imgList = new ImageList();
          // Every node image is held at 16 by 16 pixels and 8-bit depth; ImageList scales each
          // added bitmap to ImageSize.
          imgList.ColorDepth = ColorDepth.Depth8Bit;
          imgList.ImageSize = new Size(16, 16);

          // get the bitmap resources
          foreach (OracleRESOENodeIcon bmpId in System.Enum.GetValues(typeof(OracleRESOENodeIcon)))
          {
            //Map the image name
            switch (bmpId)
            {
              // Enum.GetValues returns the values sorted by underlying value, and exactly one
              // image is added per returned value. The list index of an image is therefore that
              // value's position in sorted order. When the values run 0, 1, 2 and so on, the index
              // equals the value: if Unknown is 0, its image sits at index 0.
              case OracleRESOENodeIcon.Unknown:
		bitmapName="oe_Unknown.gif";
		break;
              case OracleRESOENodeIcon.DataConnections:
		bitmapName="oe_DataConnections.gif";
		break;
              case OracleRESOENodeIcon.Connection:
		bitmapName="oe_Connection.gif";
		break;
              case OracleRESOENodeIcon.AdministratorConnection:
		bitmapName="oe_AdministratorConnection.gif";
		break;
              case OracleRESOENodeIcon.Schemas:
		bitmapName="oe_Schemas.gif";
		break;
              case OracleRESOENodeIcon.Tables:
		bitmapName="oe_Tables.gif";
		break;
              // These two ids share one file but still get two separate slots, so the positions of
              // later images stay aligned with their enum values.
              case OracleRESOENodeIcon.DisabledConnectable:
		bitmapName="oe_closedConnection.gif";
		break;
              case OracleRESOENodeIcon.DisabledConnection:
		bitmapName="oe_closedConnection.gif";
		break;
              case OracleRESOENodeIcon.Relationaltable:
		bitmapName="oe_Relationaltable.gif";
		break;
              case OracleRESOENodeIcon.Objecttable:
		bitmapName="oe_Objecttable.gif";
		break;
              case OracleRESOENodeIcon.XMLtable:
		bitmapName="oe_XMLtable.gif";
		break;
              // InstanceTables reuses the column image. InstanceViews, FunctionsGroup,
              // ProceduresGroup, PackagesGroup and AttributeSets all use the unknown image.
              case OracleRESOENodeIcon.InstanceTables:
		bitmapName="oe_Column.gif";
		break;
              case OracleRESOENodeIcon.Schema:
		bitmapName="oe_Schema.gif";
		break;
              case OracleRESOENodeIcon.Views:
		bitmapName="oe_Views.gif";
		break;
              case OracleRESOENodeIcon.Relationalview:
		bitmapName="oe_Relationalview.gif";
		break;
              case OracleRESOENodeIcon.Objectview:
		bitmapName="oe_Objectview.gif";
		break;
              case OracleRESOENodeIcon.XMLview:
		bitmapName="oe_XMLview.gif";
		break;
              case OracleRESOENodeIcon.InstanceViews:
		bitmapName="oe_Unknown.gif";
		break;
              case OracleRESOENodeIcon.UDTs:
		bitmapName="oe_UDTCategory.gif";
		break;
              case OracleRESOENodeIcon.FunctionsGroup:
		bitmapName="oe_Unknown.gif";
		break;
              case OracleRESOENodeIcon.ProceduresGroup:
		bitmapName="oe_Unknown.gif";
		break;
              case OracleRESOENodeIcon.PackagesGroup:
		bitmapName="oe_Unknown.gif";
		break;
              case OracleRESOENodeIcon.Indexes:
		bitmapName="oe_Indexes.gif";
		break;
              case OracleRESOENodeIcon.Index:
		bitmapName="oe_Index.gif";
		break;
              case OracleRESOENodeIcon.Triggers:
		bitmapName="oe_Triggers.gif";
		break;
              case OracleRESOENodeIcon.Trigger:
		bitmapName="oe_ValidTrigger.gif";
		break;
              case OracleRESOENodeIcon.Constraints:
		bitmapName="oe_Constraints.gif";
		break;
              case OracleRESOENodeIcon.Constraint:
		bitmapName="oe_Constraint.gif";
		break;
              case OracleRESOENodeIcon.Column:
		bitmapName="oe_Column.gif";
		break;
              case OracleRESOENodeIcon.Sequences:
		bitmapName="oe_Sequences.gif";
		break;
              case OracleRESOENodeIcon.Synonyms:
		bitmapName="oe_Synonyms.gif";
		break;
              case OracleRESOENodeIcon.XMLDB:
		bitmapName="oe_xmldb.gif";
		break;
              case OracleRESOENodeIcon.XMLSchemas:
		bitmapName="oe_XMLSchemas.gif";
		break;
              case OracleRESOENodeIcon.Sequence:
		bitmapName="oe_Sequence.gif";
		break;
              case OracleRESOENodeIcon.OwnedSynonym:
		bitmapName="oe_OwnedSynonym.gif";
		break;
              case OracleRESOENodeIcon.XMLSchema:
		bitmapName="oe_XMLSchema.gif";
		break;
              case OracleRESOENodeIcon.AttributeSets:
		bitmapName="oe_Unknown.gif";
		break;
              case OracleRESOENodeIcon.DBLink:
		bitmapName="oe_dbLink.gif";
		break;
              case OracleRESOENodeIcon.Functions:
		bitmapName="oe_Functions.gif";
		break;
              case OracleRESOENodeIcon.Function:
		bitmapName="oe_Function.gif";
		break;
              case OracleRESOENodeIcon.Packages:
		bitmapName="oe_Packages.gif";
		break;
              case OracleRESOENodeIcon.Package:
		bitmapName="oe_Package.gif";
		break;
              case OracleRESOENodeIcon.PackageProcedure:
 		bitmapName="oe_PackageProcedure.gif";
		break;
              case OracleRESOENodeIcon.Procedures:
		bitmapName="oe_Procedures.gif";
		break;
              case OracleRESOENodeIcon.PLSQLProcedure:
		bitmapName="oe_PLSQLProcedure.gif";
		break;
              case OracleRESOENodeIcon.Inparam:
		bitmapName="oe_Inparam.gif";
		break;
              case OracleRESOENodeIcon.JavaClasses:
		bitmapName="oe_JavaClasses.gif";
		break;
              case OracleRESOENodeIcon.JavaClass:
		bitmapName="oe_JavaClass.gif";
		break;
              case OracleRESOENodeIcon.PackageFunction:
		bitmapName="oe_PackageFunction.gif";
		break;
              case OracleRESOENodeIcon.Inoutparam:
		bitmapName="oe_Inoutparam.gif";
		break;
              case OracleRESOENodeIcon.Outparam:
		bitmapName="oe_Outparam.gif";
		break;
              case OracleRESOENodeIcon.ReturnValue:
		bitmapName="oe_ReturnValue.gif";
		break;
              case OracleRESOENodeIcon.ApplyFilter:
		bitmapName="oe_ApplyFilter.gif";
		break;
              case OracleRESOENodeIcon.PublicSynonym:
		bitmapName="oe_PublicSynonym.gif";
		break;
              case OracleRESOENodeIcon.DBLinkbasedsynonym:
		bitmapName="oe_DBLinkbasedsynonym.gif";
		break;
              // Ids ending in Install map to files with an _error suffix, Debug ids to _debug, and
              // DebugError ids to _debug_error. Some files use shortened stems, such as
              // oe_reltab_error.gif for RelationaltableInstall.
              case OracleRESOENodeIcon.PLSQLProcedureInstall:
		bitmapName="oe_PLSQLProcedure_error.gif";
		break;
              case OracleRESOENodeIcon.PackageProcedureInstall:
		bitmapName="oe_PackageProcedure_error.gif";
		break;
              case OracleRESOENodeIcon.FunctionInstall:
		bitmapName="oe_Function_error.gif";
		break;
              case OracleRESOENodeIcon.PackageFunctionInstall:
		bitmapName="oe_PackageFunction_error.gif";
		break;
              case OracleRESOENodeIcon.PackageInstall:
		bitmapName="oe_Package_error.gif";
		break;
              case OracleRESOENodeIcon.InvalidTrigger:
		bitmapName="oe_InvalidTrigger.gif";
		break;
              case OracleRESOENodeIcon.CLRAssemblies:
		bitmapName="oe_CLRAssemblies.gif";
		break;
              case OracleRESOENodeIcon.CLRAssembly:
		bitmapName="oe_CLRAssembly.gif";
		break;
              case OracleRESOENodeIcon.CLRProcedure:
		bitmapName="oe_CLRProcedure.gif";
		break;
              case OracleRESOENodeIcon.CLRProcedureInstall:
		bitmapName="oe_CLRProcedure_error.gif";
		break;
              case OracleRESOENodeIcon.CLRFunction:
		bitmapName="oe_CLRFunction.gif";
		break;
              case OracleRESOENodeIcon.CLRFunctionInstall:
		bitmapName="oe_CLRFunction_error.gif";
		break;
              case OracleRESOENodeIcon.RelationaltableInstall:
		bitmapName="oe_reltab_error.gif";
		break;
              case OracleRESOENodeIcon.ObjecttableInstall:
		bitmapName="oe_objtab_error.gif";
		break;
              case OracleRESOENodeIcon.XMLtableInstall:
		bitmapName="oe_xmltab_error.gif";
		break;
              case OracleRESOENodeIcon.RelationalviewInstall:
		bitmapName="oe_relview_error.gif";
		break;
              case OracleRESOENodeIcon.ObjectviewInstall:
		bitmapName="oe_objview_error.gif";
		break;
              case OracleRESOENodeIcon.XMLviewInstall:
		bitmapName="oe_xmlview_error.gif";
		break;
              case OracleRESOENodeIcon.SequenceInstall:
		bitmapName="oe_seq_error.gif";
		break;
              case OracleRESOENodeIcon.DBLinkInstall:
		bitmapName="oe_dblinksyn_error.gif";
		break;
              case OracleRESOENodeIcon.OwnedSynonymInstall:
		bitmapName="oe_ownedsyn_error.gif";
		break;
              case OracleRESOENodeIcon.PublicSynonymInstall:
		bitmapName="oe_pubsyn_error.gif";
		break;
              case OracleRESOENodeIcon.PLSQLProcedureDebug:
		bitmapName="oe_Procedure_debug.gif";
		break;
              case OracleRESOENodeIcon.PLSQLProceduresDebugError:
		bitmapName="oe_Procedure_debug_error.gif";
		break;
              case OracleRESOENodeIcon.PackageProcedureDebug:
		bitmapName="oe_PackageProcedure_debug.gif";
		break;
              case OracleRESOENodeIcon.PackageProcedureDebugError:
		bitmapName="oe_PackageProcedure_debug_error.gif";
		break;
              case OracleRESOENodeIcon.FunctionDebug:
		bitmapName="oe_Function_debug.gif";
		break;
              case OracleRESOENodeIcon.FunctionDebugError:
		bitmapName="oe_Function_debug_error.gif";
		break;
              case OracleRESOENodeIcon.PackageFunctionDebug:
		bitmapName="oe_PackageFunction_debug.gif";
		break;
              case OracleRESOENodeIcon.PackageFunctionDebugError:
		bitmapName="oe_PackageFunction_debug_error.gif";
		break;
              case OracleRESOENodeIcon.PackageDebug:
		bitmapName="oe_Package_debug.gif";
		break;
              case OracleRESOENodeIcon.PackageDebugError:
		bitmapName="oe_Package_debug_error.gif";
		break;
              case OracleRESOENodeIcon.ValidTriggerDebug:
		bitmapName="oe_ValidTrigger_debug.gif";
		break;
              case OracleRESOENodeIcon.InvalidTriggerDebug:
		bitmapName="oe_InvalidTrigger_debug.gif";
		break;
              // FullUDTCategory shows the same category image as UDTs.
              case OracleRESOENodeIcon.FullUDTCategory:
		bitmapName="oe_UDTCategory.gif";
		break;
              case OracleRESOENodeIcon.TypeInvalid:
		bitmapName="oe_Objecttype_error.gif";
		break;
              case OracleRESOENodeIcon.TypeValid:
		bitmapName="oe_Objecttype.gif";
		break;
              case OracleRESOENodeIcon.TypeDebugValid:
		bitmapName="oe_Objecttype_debug.gif";
		break;
              case OracleRESOENodeIcon.TypeDebugInvalid:
		bitmapName="oe_Objecttype_debug_error.gif";
		break;
              case OracleRESOENodeIcon.CollTypeInvalid:
		bitmapName="oe_Collectiontype_error.gif";
		break;
              case OracleRESOENodeIcon.CollTypeValid:
		bitmapName="oe_Collectiontype.gif";
		break;
              case OracleRESOENodeIcon.ObjTypeAttribute:
		bitmapName="oe_Objecttype_attribute.gif";
		break;
              case OracleRESOENodeIcon.ObjTypeMethodProc:
		bitmapName="oe_Objecttype_methodproc.gif";
		break;
              case OracleRESOENodeIcon.ObjTypeMethodFunc:
		bitmapName="oe_Objecttype_methodfunc.gif";
		break;
              case OracleRESOENodeIcon.TypeBodyInvalid:
		bitmapName="oe_Objecttypebody_error.gif";
		break;
              case OracleRESOENodeIcon.TypeBodyValid:
		bitmapName="oe_Objecttypebody.gif";
		break;
              case OracleRESOENodeIcon.TypeBodyDebugValid:
		bitmapName="oe_Objecttypebody_debug.gif";
		break;
              case OracleRESOENodeIcon.TypeBodyDebugInvalid:
		bitmapName="oe_Objecttypebody_debug_error.gif";
		break;
              case OracleRESOENodeIcon.ObjTypeInhAttribute:
		bitmapName="oe_Objecttype_inherited_attribute.gif";
		break;
              // An enum value without a case gets the unknown image. It is still added, so the
              // image count always equals the number of values GetValues returns.
              default:
                bitmapName="oe_Unknown.gif";
                break;
            }

            // Exceptions from GetObject are caught here and not rethrown. The checks after this
            // block are the only response to an image that cannot be loaded.
            try
            { 
              o = m_imgResMgr.GetObject(bitmapName);
            }
            catch(Exception e)
            {
              // we shouldn't run into this, unless the icon is not defined in resources 
              string msg = e.Message;
            }

            // The null check runs before the type check. Each mapped name must be stored in the
            // resources as a Bitmap object, not as raw bytes or an Icon.
            OracleSVCDbg.ThrowIf(o == null);
            OracleSVCDbg.ThrowIf(!(o is Bitmap));

            // The cast relies on the type check just above.
            imgList.Images.Add((Bitmap)o);
          }

          // A new ImageList is built on every call and nothing caches it, so each caller owns the
          // list it receives.
          return imgList;
        } 
      }//switch

      // Only OENodes yields a list; any other id returns null.
      return null;
    }

        /// <summary>
        /// Get the project Icon for the MELTALIN.NET project => Oracle logo
        /// </summary>
        /// <param name="bmp">The bitmap</param>
        /// <returns>a new icon, caller should delete or dispose for memory</returns>
        static public System.Drawing.Icon GetProjIcon(OracleRESBmp bmp)
        {
            // This is the same guard and culture alignment as in the other getters.
            OracleSVCDbg.ThrowIf(!m_initialized);

            if (Thread.CurrentThread.CurrentUICulture != m_uiCulture)
                Thread.CurrentThread.CurrentUICulture = m_uiCulture;

            // This is the shared image manager, created here if no getter has created it yet. On
            // failure the exception is logged and null is returned.
            if (m_imgResMgr == null)
            {
                try
                {
                    m_imgResMgr = new System.Resources.ResourceManager(
                    ImageResourceBaseName, typeof(OracleSVCRes).Assembly);
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    return null;
                }
            }

            //====================================
            // Obtain the bitmap resource
            //===================================

            //Map the image name to resource ids
            string bitmapName = null;
            object o = null;
            // Only the two project ids map to names, and those names are taken as they stand. Any
            // other id leaves bitmapName null. GetObject rejects a null name with
            // ArgumentNullException, which the catch below absorbs, so o stays null for the check.
            switch (bmp)
            {
                case OracleRESBmp.CSProjIcon:
                    bitmapName = "194";
                    break;
                case OracleRESBmp.VBProjIcon:
                    bitmapName = "195";
                    break;
            }

            try
            {
                //Get the bitmap resources
                o = m_imgResMgr.GetObject(bitmapName);
            }
            catch (Exception e)
            {
                // we shouldn't run into this, unless the bitmap is not defined in resources 
                string msg = e.Message;
            }

            // Unlike the other image getters, this one requires the stored object to be an Icon
            // rather than a Bitmap.
            OracleSVCDbg.ThrowIf(o == null);
            OracleSVCDbg.ThrowIf(!(o is Icon));
            return (System.Drawing.Icon)o;
        }//GetProjIcon


    /// <summary>
    /// Converts a GetBitmap result into an Icon. This method has no guard of its own and relies on
    /// the check and culture step inside GetBitmap.
    /// </summary>
    static public Icon GetIcon(OracleRESBmp bmp)
    {
      Bitmap bitmapIcon = GetBitmap(bmp);
      // GetHicon creates a new icon handle from the bitmap. Icon.FromHandle wraps that handle
      // without taking ownership, so disposing the returned Icon does not release it.
      Icon icon = Icon.FromHandle (bitmapIcon.GetHicon()); 
      return icon;

    }
    /// <summary>
    /// Get a bitmap.
    /// </summary>
    /// <param name="bmp">The bitmap resource id</param>
    static public Bitmap GetBitmap(OracleRESBmp bmp)
    {
      // This is the same guard and culture alignment as in the other getters.
      OracleSVCDbg.ThrowIf(!m_initialized);

      if (Thread.CurrentThread.CurrentUICulture != m_uiCulture)
        Thread.CurrentThread.CurrentUICulture = m_uiCulture;

      // This is the shared image manager, created lazily as in GetImageList and GetProjIcon. On
      // failure the exception is logged and null is returned.
      if (m_imgResMgr == null)
      {
        try
        {
          m_imgResMgr = new System.Resources.ResourceManager(
            ImageResourceBaseName, typeof(OracleSVCRes).Assembly);
        }
        catch(Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          return null;
        }
      }

      //====================================
      // Obtain the bitmap resource
      //===================================

      //Map the image name to resource ids
      string bitmapName = null;
      object o = null;
      // The mapping yields only a key string. The file extension is part of the name matched in
      // the resources, which is why .gif and .png entries can sit side by side.
      switch(bmp)
      {

          // context menu items

        case OracleRESBmp.AddConnectionDialog:
          bitmapName = "op_AddConnection.gif";
          break;
        case OracleRESBmp.EditConnectionDialog:
          bitmapName = "op_EditConnection.gif";
          break;
        case OracleRESBmp.ApplyFilterDialog:
          bitmapName = "op_ApplyFilter.gif";
          break;
        case OracleRESBmp.AddTriggerDialog:
          bitmapName = "op_AddTrigger.gif";
          break;
        case OracleRESBmp.NewPackageDialog:
          bitmapName = "op_NewPackage.gif";
          break;
        case OracleRESBmp.NewPlsqlFunctionDialog:
          bitmapName = "op_NewPlsqlFunction.gif";
          break;
        case OracleRESBmp.NewPlsqlProcedureDialog:
          bitmapName = "op_NewPlsqlProcedure.gif";
          break;
        case OracleRESBmp.NewXMLSchemaDialog:
          bitmapName = "op_NewXMLSchema.gif";
          break;
        case OracleRESBmp.NewPackageMethodDialog:
          bitmapName = "op_NewPackageMethod.gif";
          break;

          // others items

        case OracleRESBmp.UpArrow:
          bitmapName = "upArrow.gif";
          break;
        case OracleRESBmp.DownArrow:
          bitmapName = "downArrow.gif";
          break;
        case OracleRESBmp.LeftArrow:
          bitmapName = "leftArrow.gif";
          break;
        case OracleRESBmp.LeftAllArrow:
          bitmapName = "leftAllArrow.gif";
          break;
        case OracleRESBmp.RightArrow:
          bitmapName = "rightArrow.gif";
          break;
        case OracleRESBmp.RightAllArrow:
          bitmapName = "rightAllArrow.gif";
          break;

          // toolbars

        case OracleRESBmp.OENodes:
          // OENodes names the whole node image list served by GetImageList, so it returns null
          // here before any lookup.
          return null;
        case OracleRESBmp.Save:
          bitmapName = "save.gif";
          break;
        case OracleRESBmp.ExecuteQuery:
          bitmapName = "executeQuery.gif";
          break;
        case OracleRESBmp.CancelQuery:
          bitmapName = "cancelQuery.gif";
          break;

          // wizard's corner images

        case OracleRESBmp.OracleDAStartPage:
          bitmapName = "oda_StartPage.gif";
          break;
        case OracleRESBmp.OracleDAWizCorner:
          bitmapName = "oda_WizCorner.gif";
          break;

        case OracleRESBmp.OracleClrWizStartPage:
          bitmapName = "ocw_StartPage.gif";
          break;
        case OracleRESBmp.OracleClrWizCorner:
          bitmapName = "ocw_WizCorner.gif";
          break;

        // This dialog id uses the unknown image, the same fallback the default case gives.
        case OracleRESBmp.ExtAppDbgPortDialog:
          bitmapName = "oe_Unknown.gif";
          break;

        case OracleRESBmp.ToggleQueryOutput:
          bitmapName = "toggleOutput.gif";
          break;
        case OracleRESBmp.ExplainPlan:
          bitmapName = "explainPlan.gif";
          break;

        case OracleRESBmp.File:
          bitmapName = "File.gif";
          break;
        case OracleRESBmp.RootTreeNodeCollapse:
          bitmapName = "RootTreeNodeCollapse.gif";
          break;
        case OracleRESBmp.RootTreeNodeExpand:
          bitmapName = "RootTreeNodeExpand.gif";
          break;
        case OracleRESBmp.TreeNodeCollapse:
          bitmapName = "TreeNodeCollapse.gif";
          break;
        case OracleRESBmp.LastTreeNodeCollapse:
          bitmapName = "LastTreeNodeCollapse.gif";
          break;
        case OracleRESBmp.TreeNodeExpand:
          bitmapName = "TreeNodeExpand.gif";
          break;
        case OracleRESBmp.LastTreeNodeExpand:
          bitmapName = "LastTreeNodeExpand.gif";
          break;
        case OracleRESBmp.TreeNode:
          bitmapName = "TreeNode.gif";
          break;
        case OracleRESBmp.LastTreeNode:
          bitmapName = "LastTreeNode.gif";
          break;
        case OracleRESBmp.FolderOpen:
          bitmapName = "FolderOpen.gif";
          break;
        case OracleRESBmp.FolderClose:
          bitmapName = "FolderClose.gif";
          break;
        case OracleRESBmp.VerticalLine:
          bitmapName = "VerticalLine.gif";
          break;

        case OracleRESBmp.OracleDBProjectConnection:
          bitmapName = "odbp_Connection.gif";
          break;
        case OracleRESBmp.OracleDBProjectDBRef:
          bitmapName = "odbp_dbref.gif";
          break;
        case OracleRESBmp.OracleDBProjectDBDefRef:
          bitmapName = "odbp_defdbref.gif";
          break;
        case OracleRESBmp.Commit:
          bitmapName = "commit.gif";
          break;
        case OracleRESBmp.Rollback:
          bitmapName = "rollback.gif";
          break;
        case OracleRESBmp.AutoCommitMode:
          bitmapName = "autocommit.gif";
          break;
        case OracleRESBmp.RunSqlplusScriptDialog:
          bitmapName = "op_RunSqlplusScriptDialog.gif";
          break;

        case OracleRESBmp.QueryOutputModeGrid:
          bitmapName = "queryOutputModeGrid.gif";
          break;

        case OracleRESBmp.ToggleOutputVisible:
          bitmapName = "toggleOutputVisible.gif";
          break;
        case OracleRESBmp.AutoCommitOff:
          bitmapName = "autocommitOff.gif";
          break;

        case OracleRESBmp.QueryOutputModeText:
          bitmapName = "queryOutputModeText.gif";
          break;

        case OracleRESBmp.LaunchMSQueryDesigner:
          bitmapName = "oqw_launch_msqrydes.gif";
          break;

        case OracleRESBmp.CollectionElement:
          bitmapName = "occw_CollectionElement.gif";
          break;

        case OracleRESBmp.ImportTableWizard:
          bitmapName = "oe_importTable.gif";
          break;

        case OracleRESBmp.PrimaryKey:
          bitmapName = "primary_key.gif";
          break;

        case OracleRESBmp.TickMark:
          bitmapName = "tick_mark.gif";
          break;

        case OracleRESBmp.AppliesToSome:
          bitmapName = "AppliesToSome.gif";
          break;

        case OracleRESBmp.Selected:
          bitmapName = "Selected.gif";
          break;

        case OracleRESBmp.NotSelected:
          bitmapName = "NotSelected.gif";
          break;

        case OracleRESBmp.DisabledNotSelected:
          bitmapName = "DisabledNotSelected.gif";
          break;

        case OracleRESBmp.LaunchADDMDesigner:
          bitmapName = "LaunchADDMDesigner.gif";
          break;

        case OracleRESBmp.Tune:
          bitmapName = "Tune.gif";
          break;
        case OracleRESBmp.ChangeSrcAndTarget:
          bitmapName = "sc_ChangeSrcAndTarget.png";
          break;
        case OracleRESBmp.Refresh:
          bitmapName = "sc_Refresh.png";
          break;
        case OracleRESBmp.SetPreferences:
          bitmapName = "sc_SetPreferences.png";
          break;
        case OracleRESBmp.GenerateUpdateScript:
          bitmapName = "sc_GenerateUpdateScript.png";
          break;
        case OracleRESBmp.AddUpdateScriptToProject:
          bitmapName = "sc_AddUpdateScriptToProject.png";
          break;
        case OracleRESBmp.Copy:
          bitmapName = "copy.png";
          break;
        // Any id without its own case falls back to the unknown image instead of failing the
        // lookup.
        default:
          bitmapName = "oe_Unknown.gif";
          break;
      }

      // A failed lookup is caught and left for the checks below, as in the other getters.
      try
      { 
        //Get the bitmap resources
        o = m_imgResMgr.GetObject(bitmapName);
      }
      catch(Exception e)
      {
        // we shouldn't run into this, unless the bitmap is not defined in resources 
        string msg = e.Message;
      }

      // The result must be a Bitmap, so the .png entries must also be stored as Bitmap objects for
      // these checks to pass.
      OracleSVCDbg.ThrowIf(o == null);
      OracleSVCDbg.ThrowIf(!(o is Bitmap));

      return (Bitmap)o;
    }
  }
}
