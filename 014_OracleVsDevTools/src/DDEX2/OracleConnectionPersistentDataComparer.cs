/*
 * Compares two sets of connection persistent data and reports which parts differ as a bit mask of
 * DataToCompare flags, checking only the parts selected in the dc mask. Per-category filters go
 * through the category filter comparer, then connection name, schema lists, visible node
 * collections and the public synonyms setting are checked. Besides the returned mask, each call
 * records which way the schemas and the public synonyms setting changed in two fields that are
 * reset at its start. The constructor is private and callers use the static instance, so these
 * fields must be read after a call and before the next one.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.Build.Framework;
using Microsoft.Build.Construction;
using Microsoft.VisualStudio.Data.Core;


namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Provides Compare() to compare to OracleConnectionPersistentData.
  /// </summary>
  internal class OracleConnectionPersistentDataComparer : IComparer<OracleConnectionPersistentData>
  {
    /// <summary>
    /// The category loop in Compare tests 1 &lt;&lt; (int)category, so each filter bit is selected
    /// by the numeric value of an OracleFilterCategoryType; a category with value 3 would select
    /// ProceduresFilters. All is -1, which sets every bit, including bit 31 used by
    /// VisibleCollections.
    /// </summary>
    [Flags]
    public enum DataToCompare
    {
      None = 0,
      TablesFilters = 1 << 1,
      ViewsFilters = 1 << 2,
      ProceduresFilters = 1 << 3,
      FunctionsFilters = 1 << 4,
      PackagesFilters = 1 << 5,
      SynonymsFilters = 1 << 6,
      SequencesFilters = 1 << 7,
      UDTsFilters = 1 << 8,
      JavaClassesFilters = 1 << 9,
      AssembliesFilters = 1 << 10,
      XMLSchemasFilters = 1 << 11,
      RolesFilters = 1 << 12,
      UsersFilters = 1 << 13,
      QueuesFilters = 1 << 14,
      QueueTablesFilters = 1 << 15,
      ADDMTasksFilters = 1 << 16,
      AWRSnapshotsFilters = 1 << 17,
      DisplayPublicSynonyms = 1 << 28,
      ConnectionName = 1 << 29,
      Schemas = 1 << 30,
      VisibleCollections = 1 << 31,
      All = -1
    }

    /// <summary>
    /// Recorded in SchemasDifferences; both bits are set when each list holds a schema the other
    /// lacks.
    /// </summary>
    [Flags]
    public enum SchemasDifferencesType
    {
      NoChange = 0,
      SchemasRemoved = 1 << 0,
      SchemasAdded = 1 << 1
    }

    [Flags]
    public enum DisplayPublicSynonymsDifferencesType
    {
      NoChange = 0,
      Enabled = 1 << 0,
      Disabled = 1 << 1
    }


    public static OracleConnectionPersistentDataComparer s_vConnectionPersistentDataComparer
      = new OracleConnectionPersistentDataComparer();

    private int m_vSchemasDifferences;
    private int m_vDisplayPublicSynonymsDifferences;


    public int SchemasDifferences
    {
      get { return m_vSchemasDifferences; }
      set { m_vSchemasDifferences = value; }
    }

    public int DisplayPublicSynonymsDifferences
    {
      get { return m_vDisplayPublicSynonymsDifferences; }
      set { m_vDisplayPublicSynonymsDifferences = value; }
    }


    private OracleConnectionPersistentDataComparer()
    {
    }


    public int Compare(OracleConnectionPersistentData x, OracleConnectionPersistentData y)
    {
      // The IComparer form compares every part, so its non-zero result is a difference mask rather
      // than an ordering.
      return Compare(x, y, DataToCompare.All);
    }


    public int Compare(OracleConnectionPersistentData x, OracleConnectionPersistentData y, OracleConnectionPersistentDataComparer.DataToCompare dc)
    {
      m_vSchemasDifferences = 0;
      m_vDisplayPublicSynonymsDifferences = 0;
      // With nothing selected the difference fields stay at zero and no data is read.
      if (dc == DataToCompare.None)
        return 0;

      int result = 0; //No change
      OracleCategoryFilter xLeafDataType = null, yLeafDataType = null;
      Array categoriesArray = Enum.GetValues(typeof(OracleFilterCategoryType));
      foreach (OracleFilterCategoryType vCategory in categoriesArray)
      {
        if (vCategory != OracleFilterCategoryType.Undefined && vCategory != 0)
        {
          int tmpEnumValue = (1 << (int)vCategory);
          if ((dc & (DataToCompare)tmpEnumValue) != 0)
          {
            xLeafDataType = x.CategoryFiltersDictionary[vCategory];
            yLeafDataType = y.CategoryFiltersDictionary[vCategory];
            if (OracleCategoryFilterComparer.s_vCategoryFilterComparer.Compare(xLeafDataType, yLeafDataType) != 0)
            {
              // Each differing category adds its own bit, so several categories can differ in one
              // result.
              result |= tmpEnumValue;
            }
          }
        }
      }


      if (((dc & DataToCompare.ConnectionName) != 0) && (x.ConnectionDataProperties.ConnectionName != y.ConnectionDataProperties.ConnectionName))
        result |= (int)DataToCompare.ConnectionName;
      
      if ((dc & DataToCompare.Schemas) != 0)
      {
        bool bRealChanges = true;
        string[] newSchemas = x.ConnectionDataProperties.Schemas;
        string[] prevSchemas = y.ConnectionDataProperties.Schemas;
        if (newSchemas != prevSchemas)
        {
          if (newSchemas != null && prevSchemas != null)
          {
            // Sorting both lists lets a single merge walk find names present in only one of them;
            // x is treated as the new list and y as the previous one.
            Array.Sort(newSchemas);
            Array.Sort(prevSchemas);
            IEnumerator newSchemasEnumerator = newSchemas.GetEnumerator();
            IEnumerator prevSchemasEnumerator = prevSchemas.GetEnumerator();
            bool moreNewElements = newSchemasEnumerator.MoveNext();
            bool morePrevElements = prevSchemasEnumerator.MoveNext();
            int c = 0;
            while (moreNewElements && morePrevElements)
            {
              // c < 0 means the new list holds a name the previous list lacks, recorded as
              // SchemasRemoved; c > 0 means the reverse, recorded as SchemasAdded; equal names
              // advance both sides.
              c = String.Compare((string)newSchemasEnumerator.Current, (string)prevSchemasEnumerator.Current);
              if (c < 0)
              {
                // Once the other kind of difference is already recorded the loop stops early;
                // clearing the other side's flag leaves this side's flag true, so the check after
                // the loop still records this kind and both bits end up set.
                if ((m_vSchemasDifferences & (int)SchemasDifferencesType.SchemasAdded) != 0)
                {
                  morePrevElements = false;
                  break;
                }
                else
                {
                  bRealChanges = false;
                  m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
                  moreNewElements = newSchemasEnumerator.MoveNext();
                }
              }
              else if (c > 0)
              {
                if ((m_vSchemasDifferences & (int)SchemasDifferencesType.SchemasRemoved) != 0)
                {
                  moreNewElements = false;
                  break;
                }
                else
                {
                  bRealChanges = false;
                  m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                  morePrevElements = prevSchemasEnumerator.MoveNext();
                }
              }
              else
              {
                moreNewElements = newSchemasEnumerator.MoveNext();
                morePrevElements = prevSchemasEnumerator.MoveNext();
              }
            }
            // Leftover names on either side are differences of that side's kind. Example: new {A,
            // B} and prev {B, C} record SchemasRemoved for A, match B, then leave C, giving
            // SchemasDifferences 3 and the Schemas bit in the result.
            if (moreNewElements)
            {
              bRealChanges = false;
              m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
            }
            if (morePrevElements)
            {
              bRealChanges = false;
              m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
            }
          }
          else if (newSchemas == null)
          {
            // When exactly one list is null only SchemasDifferences records it; bRealChanges stays
            // true, so the Schemas bit is not added to the result.
            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
          }
          else //prevSchemas == null
          {
            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
          }
        }

        // bRealChanges turns false only when the merge walk finds a difference, and only then is
        // the Schemas bit set.
        if (!bRealChanges)
        {
          result |= (int)DataToCompare.Schemas;
        }
      }

    if ((dc & DataToCompare.VisibleCollections) != 0)
      {
        OracleProviderConnectionNodesVisibility vXNodesVisibility = x.ConnectionDataProperties.VisibileCollections;
        OracleProviderConnectionNodesVisibility vYNodesVisibility = y.ConnectionDataProperties.VisibileCollections;
        if (OracleProviderConnectionNodesVisibility.OracleConnectionNodesVisibilityComparer.s_vConnectionNodesVisibilityComparer.Compare(vXNodesVisibility, vYNodesVisibility) != 0)
      {
          result |= (int)DataToCompare.VisibleCollections;
        }
      }

      if (((dc & DataToCompare.DisplayPublicSynonyms) != 0) && (x.ConnectionDataProperties.DisplayPublicSynonyms != y.ConnectionDataProperties.DisplayPublicSynonyms))
      {
        result |= (int)DataToCompare.DisplayPublicSynonyms;
        // When x shows public synonyms and y does not, Disabled is stored, and Enabled in the
        // opposite case; only one value is ever stored.
        if (x.ConnectionDataProperties.DisplayPublicSynonyms)
          m_vDisplayPublicSynonymsDifferences = (int)DisplayPublicSynonymsDifferencesType.Disabled;
        else //(y.ConnectionDataProperties.DisplayPublicSynonyms == true)
          m_vDisplayPublicSynonymsDifferences = (int)DisplayPublicSynonymsDifferencesType.Enabled;
      }

      return result;
    }

  }
}
