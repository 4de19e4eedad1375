/*
 * A string converter whose dropdown choices and exclusivity are supplied by the caller through
 * properties instead of being fixed in code. GetStandardValues wraps the StandardValues array in a
 * StandardValuesCollection on first use and caches it, and assigning a new array clears that cache
 * so the next call rebuilds it.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleChoiceStringConverter : StringConverter
  {
    private bool m_vStandardValuesExclusive;
    
    private string[] m_vStandardValues;

    private StandardValuesCollection m_vStandardValuesCollection;

    public bool StandardValuesExclusive
    {
      get
      {
        return m_vStandardValuesExclusive;
      }
      set
      {
        m_vStandardValuesExclusive = value;
      }
    }

    public string[] StandardValues
    {
      get
      {
        return m_vStandardValues;
      }
      set
      {
        m_vStandardValues = value;
        // Dropping the cached collection makes GetStandardValues rebuild it from the new array;
        // without this the dropdown would keep showing the old choices.
        m_vStandardValuesCollection = null;
      }
    }

    public OracleChoiceStringConverter() 
    {
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return m_vStandardValuesExclusive;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      if (m_vStandardValuesCollection == null)
      {
        m_vStandardValuesCollection = new StandardValuesCollection(m_vStandardValues);
      }
      return m_vStandardValuesCollection;
    }
  }
}
