/*
 * Holds the settings for one named provider collection: its name, schema, category filter and
 * whether it is filtered or paged. Only a change to Filtered raises PropertyChanged, so a listener
 * learns about filter toggles but not about edits to the other values. ToString returns the name,
 * so the object shows as that text wherever it is displayed as a string.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderCollectionDataObject : INotifyPropertyChanged
    {
        string m_vName;
        bool m_vFiltered;
        bool m_vPaged;
        string m_vSchema;
        OracleCategoryFilter m_vFilter;

        public string Name
        {
            get
            {
                return m_vName;
            }
            set
            {
                m_vName = value;
            }
        }

        public bool Filtered
        {
            get
            {
                return m_vFiltered;
            }
            set
            {
                // Raising the event only on a real change means setting the same value twice does
                // not notify listeners twice.
                if (m_vFiltered != value)
                {
                    m_vFiltered = value;

                    // The event is null when no handler is attached, and this check keeps the
                    // raise from throwing in that case.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Filtered"));
                    }
                }
            }
        }

        public bool Paged
        {
            get
            {
                return m_vPaged;
            }
            set
            {
                m_vPaged = value;
            }
        }

        public string Schema
        {
            get
            {
                return m_vSchema;
            }
            set
            {
                m_vSchema = value;
            }
        }

        public OracleCategoryFilter Filter
        {
            get
            {
                return m_vFilter;
            }
            set
            {
                m_vFilter = value;
            }
        }

        public OracleProviderCollectionDataObject(string collectionName)
        {
            this.m_vName = collectionName;
        }

        public override string ToString()
        {
            return this.m_vName;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
