/*
 * Supplies the Visual Studio options page for choosing schema compare object types.
 * ObjectTypesStringsDictionary maps each listed SchemaCompareObjectTypes name to a caption read
 * from resources. OracleUIVScObjectTypesOptionsPageProvider is the DialogPage the shell works
 * with: reading Window builds the page, and loading or saving settings passes through to that
 * page's registry methods. Until Window has been read, loading and saving do nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  internal class ObjectTypesStringsDictionary
  {
    /// <summary>
    /// Keys are the enum member names produced by ToString, e.g. "Tables", so lookups must use that
    /// exact spelling; the captions are read once, when the dictionary is built.
    /// </summary>
    internal Dictionary<string, string> ObjectTypesToDisplay { get; private set; }
    internal ObjectTypesStringsDictionary()
    {
      this.ObjectTypesToDisplay = new Dictionary<string, string>();
      // Dictionary.Add throws on a repeated key, so each enum member may appear only once in this
      // list; fifteen types are registered in all.
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Tables.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionTabCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.TableConstraints.ToString(), OracleSVCRes.GetString(OracleRESStr.CaptionTableConstraints));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Views.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionViewCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Procedures.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionSProcCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Functions.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionSFuncCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Packages.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionPkgCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.CompileFlags.ToString(), OracleSVCRes.GetString(OracleRESStr.CompileFlags));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.TableIndexes.ToString(), OracleSVCRes.GetString(OracleRESStr.TableIndexes));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.TableTriggers.ToString(), OracleSVCRes.GetString(OracleRESStr.TableTriggers));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.ViewTriggers.ToString(), OracleSVCRes.GetString(OracleRESStr.ViewTriggers));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.SchemaTriggers.ToString(), OracleSVCRes.GetString(OracleRESStr.SchemaTriggers));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.DatabaseTriggers.ToString(), OracleSVCRes.GetString(OracleRESStr.DatabaseTriggers));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Sequences.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionSeqCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.Synonyms.ToString(), OracleSVCRes.GetString(OracleRESStr.NodeCaptionSynCat));
      this.ObjectTypesToDisplay.Add(SchemaCompareObjectTypes.DatabaseLinks.ToString(), OracleSVCRes.GetString(OracleRESStr.DatabaseLinks));
    }
  }

  /// <summary>
  /// The Guid attribute fixes the class id by which this page type is identified.
  /// </summary>
  [Guid("073CE6A4-7A89-4138-9703-6EC6A48419C3")]
  internal class OracleUIVScObjectTypesOptionsPageProvider : DialogPage
  {
    /// <summary>
    /// Gets the window that hosts the object types options page.
    /// </summary>
    protected override IWin32Window Window
    {
      get
      {
        // Each read creates a new page bound to the global package and replaces the one kept in
        // m_optionsPage, so loading and saving act on the page most recently handed out.
        m_optionsPage = new OracleUIVScObjectTypesOptionsPage(OracleUILGlobal.VSGPkg);
        return m_optionsPage;
      }
    }

    OracleUIVScObjectTypesOptionsPage m_optionsPage;

    /// <summary>
    /// Loads the option values from the registry into the options page.
    /// </summary>
    public override void LoadSettingsFromStorage()
    {
      // Before Window has been read there is no page, and the call returns without loading
      // anything.
      if (m_optionsPage != null)
      {
        m_optionsPage.ReadValuesFromRegistry();
      }
    }

    /// <summary>
    /// Writes the option values from the options page to the registry.
    /// </summary>
    public override void SaveSettingsToStorage()
    {
      // With no page created yet, nothing is written to the registry.
      if (m_optionsPage != null)
      {
        m_optionsPage.WriteValuesToRegistry();
      }
    }
  }

}
