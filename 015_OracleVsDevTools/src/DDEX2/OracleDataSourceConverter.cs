/*
 * A string converter that offers the data source names known to the provider as a dropdown, while
 * still letting the user type any other name. GetStandardValues asks OracleProviderUtilities for
 * the names, treats any failure as an empty list, and filters out entries that begin with
 * EXTPROC_CONNECTION_DATA or ORACLR_CONNECTION_DATA before returning the rest in their original
 * order.
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Type = System.Type;
using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleDataSourceConverter : StringConverter
  {
    private DbProvider m_vDbProvider;

    /// <summary>
    /// A converter built this way has no provider, so GetStandardValues returns an empty
    /// collection.
    /// </summary>
    public OracleDataSourceConverter()
    {
    }

    public OracleDataSourceConverter(DbProvider dbProvider)
    {
      m_vDbProvider = dbProvider;
    }

    /// <summary>
    /// Delegates straight to StringConverter, so conversion behaves exactly as the base does.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      // Non-exclusive, so a data source name that is not in the list can still be typed in.
      return false;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      bool bConsiderTnsnamesOrLdapora = false;

      string[] vDataSources = null;
      // Any exception from the name lookup is swallowed, leaving vDataSources null so the dropdown
      // is empty rather than the grid showing an error.
      try
      {
        if (m_vDbProvider != null)
        {
          vDataSources = OracleProviderUtilities.GetDataSourceNames(m_vDbProvider, out bConsiderTnsnamesOrLdapora);
        }
      }
      catch {}

      ArrayList oList = new ArrayList();

      if (vDataSources != null && vDataSources.Length > 0)
      {
        for (int iIndex = 0; iIndex < vDataSources.Length; iIndex ++)
        {
          // Omit the datasource name for extproc connection data and oraclr connection data from the display collection.
          if (!vDataSources[iIndex].StartsWith("EXTPROC_CONNECTION_DATA", StringComparison.OrdinalIgnoreCase) &&
              !vDataSources[iIndex].StartsWith("ORACLR_CONNECTION_DATA", StringComparison.OrdinalIgnoreCase))
          {            
            oList.Add(vDataSources[iIndex]);
          }
        }
      }
      // The prefix test is case-insensitive, so "extproc_connection_data" is dropped too.
      return new StandardValuesCollection(oList);
    }
  }
}
