/*
 * Holds the settings for one column (data type, nullability, default value, special storage
 * choice, XML schema and root element) and the case and mutability flags passed on to the
 * OracleDataType it owns. Copy overwrites an existing instance from another one, and Clone builds
 * a fresh one. Both take their own copy of the data type through its Clone instead of sharing the
 * source's instance.
 */
namespace Oracle.Management.Omo
{
    internal class ColumnAttributes
    {
        internal OracleDataType m_dataTyp;
        internal bool m_isNullable;
        internal string m_defaultValue = string.Empty;
        internal SpecialTypeStoreAs m_storeSpecialAs;
        internal string m_XMLSchema = string.Empty;
        internal string m_XMLRootElement = string.Empty;

        internal bool m_preserveCase;
        internal bool m_mutable;

        internal ColumnAttributes(bool preserveCase, bool mutable)
        {
            m_dataTyp = new OracleDataType(preserveCase, mutable);
            m_preserveCase = preserveCase;
            m_mutable = mutable;

            // Columns start nullable unless Copy or a Clone source later overwrites the flag.
            m_isNullable = true;
        }

        internal void Copy(ColumnAttributes atr)
        {
            m_dataTyp = atr.m_dataTyp.Clone() as OracleDataType;
            m_isNullable = atr.m_isNullable;
            m_defaultValue = atr.m_defaultValue;
            m_storeSpecialAs = atr.m_storeSpecialAs;
            m_XMLSchema = atr.m_XMLSchema;
            m_XMLRootElement = atr.m_XMLRootElement;
            m_preserveCase = atr.m_preserveCase;
            m_mutable = atr.m_mutable;
        }

        internal ColumnAttributes Clone()
        {
            ColumnAttributes attr = new ColumnAttributes(m_preserveCase, m_mutable);
            attr.m_dataTyp = this.m_dataTyp.Clone() as OracleDataType;
            attr.m_isNullable = this.m_isNullable;
            attr.m_defaultValue = this.m_defaultValue;
            attr.m_storeSpecialAs = this.m_storeSpecialAs;
            attr.m_XMLSchema = this.m_XMLSchema;
            attr.m_XMLRootElement = this.m_XMLRootElement;
            return attr;
        }
    }

}
