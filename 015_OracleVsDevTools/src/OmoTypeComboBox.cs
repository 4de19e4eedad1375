/*
 * Lists data type names in a combo box and maps the name typed or picked back to a DataBaseType
 * value. Initialize must run first: it fills both the item list and a reverse lookup from a
 * hashtable keyed by type, and GetSelectedOmoDbType reads the combo's Text against that lookup.
 */
using System.Collections.Generic;
using System.Collections;

using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class is used for "dynamic" combo box column in a datagridview.
    /// 
    /// It contains all the supported oracle data types, and its coresponding OMO
    /// data type.
    /// </summary>
    class OmoTypeComboBox : ComboBox
    {
        private Dictionary<string, Oracle.Management.Omo.DataBaseType> m_omoTypes;
        internal void Initialize(System.Collections.Hashtable supportedDataTypes)
        {
            m_omoTypes = new Dictionary<string, Oracle.Management.Omo.DataBaseType>();
            System.Collections.IDictionaryEnumerator ide = supportedDataTypes.GetEnumerator();

            while (ide.MoveNext())
            {
                // Hashtable keys become dictionary values here; a display string repeated under
                // two keys makes Add throw, leaving the items added so far in place.
                m_omoTypes.Add(ide.Value as string, (Oracle.Management.Omo.DataBaseType)ide.Key);
                this.Items.Add(ide.Value);
            }

            this.Sorted = true;
            this.AutoCompleteMode = AutoCompleteMode.Append;
            this.AutoCompleteSource = AutoCompleteSource.ListItems;
        }

        internal Oracle.Management.Omo.DataBaseType GetSelectedOmoDbType()
        {
            try
            {
                if (this.Text != null)
                {
                    // Text that is not in the map, such as a partly typed name, throws
                    // KeyNotFoundException, which the catch below turns into UNDEFINED.
                    Oracle.Management.Omo.DataBaseType currOmoType = m_omoTypes[this.Text];
                    return currOmoType;
                }
                return Oracle.Management.Omo.DataBaseType.UNDEFINED;
            }
            catch
            {
                return Oracle.Management.Omo.DataBaseType.UNDEFINED;
            }
        }
    }
}
