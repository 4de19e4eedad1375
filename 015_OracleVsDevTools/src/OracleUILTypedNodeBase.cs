/*
 * Fills the property grid for explorer nodes that stand for a value of an Oracle data type. The
 * typed OnPopProperties works out a display name for the data type and picks which facets apply
 * (length, length semantics, precision, scale, day, year or fractional-second precision, base
 * type). It then calls the connection-child base to add Connection and Schema, and adds Data Type
 * and the chosen facets after them. Each property object is built on first access and reused, so a
 * later call only overwrites values. The string overload adds just the base properties, with
 * Schema hidden.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using VsTextMgrInterop = Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// For node types that have data types as their properties and so utilize the data type viewer
    /// in order to show their properties.
    /// </summary>
    abstract class OracleUILTypedNodeBase : OracleUILConnChildNodeBase
    {
        #region Fields
        /// <summary>
        /// Backing fields for the lazily built properties; each stays null until its getter first
        /// runs, and is then reused for the life of the node.
        /// </summary>
        protected OracleUILProperty m_propertyDataType;
        protected OracleUILProperty m_propertyDataTypeLength;
        protected OracleUILProperty m_propertyDataTypeLengthSemantics;
        protected OracleUILProperty m_propertyDataTypePrecision;
        protected OracleUILProperty m_propertyDataTypeScale;
        protected OracleUILProperty m_propertyDataTypeDayPrecision;
        protected OracleUILProperty m_propertyDataTypeYearPrecision;
        protected OracleUILProperty m_propertyDataTypeFracSecPrecision;
        protected OracleUILProperty m_propertyBaseType;
        #endregion

        #region Constructors
        internal OracleUILTypedNodeBase( OracleUILConnCtx connCtx, bool isSynonymChildNode )
            : base( connCtx, isSynonymChildNode )
        {
            // Both constructors set m_leaf to true, and nothing in this class sets it back.
            m_leaf = true;
        }

        // this constructor was created because OwnedDataLink and OwnedDirectory don't
        // keep Schema info
        internal OracleUILTypedNodeBase( OracleUILConnCtx connCtx )
            : base( connCtx )
        {
            m_leaf = true;
        }
        #endregion

        #region Protected functions
        /// <summary>
        /// Every getter below follows one pattern: build the property once, with a null value, its
        /// name and description resource keys and the Misc category, then return that same instance
        /// on every later call.
        /// </summary>
        protected OracleUILProperty PropertyBaseType
        {
            get
            {
                if( null == m_propertyBaseType )
                {
                    m_propertyBaseType = new OracleUILProperty( OracleRESStr.PropNameBaseType, null, OracleRESStr.PropDescBaseType, OracleRESStr.PropCatMisc );
                }
                return m_propertyBaseType;
            }
        }

        protected OracleUILProperty PropertyDataType
        {
            get
            {
                if( null == m_propertyDataType )
                {
                    m_propertyDataType = new OracleUILProperty( OracleRESStr.PropNameDataType, null, OracleRESStr.PropDescDataType, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataType;
            }
        }

        protected OracleUILProperty PropertyDataTypeLength
        {
            get
            {
                if( null == m_propertyDataTypeLength )
                {
                    m_propertyDataTypeLength = new OracleUILProperty( OracleRESStr.PropNameLength, null, OracleRESStr.PropDescLength, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypeLength;
            }
        }

        protected OracleUILProperty PropertyDataTypeLengthSemantics
        {
            get
            {
                if( null == m_propertyDataTypeLengthSemantics )
                {
                    m_propertyDataTypeLengthSemantics = new OracleUILProperty( OracleRESStr.PropNameLengthSemantics, null, OracleRESStr.PropDescLengthSemantics, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypeLengthSemantics;
            }
        }

        protected OracleUILProperty PropertyDataTypePrecision
        {
            get
            {
                if( null == m_propertyDataTypePrecision )
                {
                    m_propertyDataTypePrecision = new OracleUILProperty( OracleRESStr.PropNamePrecision, null, OracleRESStr.PropDescPrecision, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypePrecision;
            }
        }

        protected OracleUILProperty PropertyDataTypeDayPrecision
        {
            get
            {
                if( null == m_propertyDataTypeDayPrecision )
                {
                    m_propertyDataTypeDayPrecision = new OracleUILProperty( OracleRESStr.PropNameDayPrecision, null, OracleRESStr.PropDescDayPrecision, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypeDayPrecision;
            }
        }

        protected OracleUILProperty PropertyDataTypeYearPrecision
        {
            get
            {
                if( null == m_propertyDataTypeYearPrecision )
                {
                    m_propertyDataTypeYearPrecision = new OracleUILProperty( OracleRESStr.PropNameYearPrecision, null, OracleRESStr.PropDescYearPrecision, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypeYearPrecision;
            }
        }

        protected OracleUILProperty PropertyDataTypeFracSecPrecision
        {
            get
            {
                if( null == m_propertyDataTypeFracSecPrecision )
                {
                    m_propertyDataTypeFracSecPrecision = new OracleUILProperty( OracleRESStr.PropNameFracSecPrecision, null, OracleRESStr.PropDescFracSecPrecision, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypeFracSecPrecision;
            }
        }

        protected OracleUILProperty PropertyDataTypeScale
        {
            get
            {
                if( null == m_propertyDataTypeScale )
                {
                    m_propertyDataTypeScale = new OracleUILProperty( OracleRESStr.PropNameScale, null, OracleRESStr.PropDescScale, OracleRESStr.PropCatMisc );
                }
                return m_propertyDataTypeScale;
            }
        }

        /// <summary>
        /// Works in two phases: first it classifies dataType into a display string plus a set of
        /// flags, then it sets values and adds properties in a fixed order. dTemp holds the
        /// precision so that a zero can be told apart from a real value.
        /// </summary>
        protected void OnPopProperties( OmoObject omoObj, OracleDataType dataType )
        {
            string strDataType = string.Empty;
            string strBaseType = string.Empty;
            bool bLength = false;
            bool bLengthSemantics = false;
            bool bPrecision = false;
            bool bDayPrecision = false;
            bool bYearPrecision = false;
            bool bFracSecPrecision = false;
            bool bScale = false;
            bool bBaseType = false;
            decimal dTemp;

            // m_propertyType should've been set to its correct value by now
            // FullName gets popped in the derived class

            // type
            if( DataBaseType.REF == dataType.OracleType )
            {
                // A REF shows its enum name as the data type. The referenced type goes to Base
                // Type, prefixed by its schema when there is one: TypeSchema "HR" and
                // UserDefinedType "ADDR_T" give "HR.ADDR_T", and an empty schema gives just
                // "ADDR_T".
                bBaseType = true;
                strDataType = Connection.DatabaseTypeEnumValue( dataType.OracleType );
                if( 0 != dataType.TypeSchema.Length )
                {
                    strBaseType += dataType.TypeSchema;
                    strBaseType += ".";
                }
                strBaseType += dataType.UserDefinedType;
            }
            else if( DataBaseType.USERDEFINEDTYPE == dataType.OracleType )
            {
                // A user-defined type becomes the data type text itself, built with the same
                // schema-prefix rule as the REF base type. No facet flags are set, so only Data
                // Type is added for it.
                if( 0 != dataType.TypeSchema.Length )
                {
                    strDataType += dataType.TypeSchema;
                    strDataType += ".";
                }
                strDataType += dataType.UserDefinedType;
            }
            else
            {
                // Built-in types show their enum name, and the switch decides which facets go with
                // it.
                strDataType = Connection.DatabaseTypeEnumValue( dataType.OracleType );
                switch( dataType.OracleType )
                {
                    // These large-object and XML types show only their type name.
                    case DataBaseType.BFILE:
                    case DataBaseType.BLOB:
                    case DataBaseType.CLOB:
                    case DataBaseType.NCLOB:
                    case DataBaseType.XMLTYPE:
                        break;
                    case DataBaseType.CHAR:
                    case DataBaseType.VARCHAR2:
                        // CHAR and VARCHAR2 are the only types that also show length semantics
                        // next to the length.
                        bLength = true;
                        bLengthSemantics = true;
                        break;
                    case DataBaseType.NCHAR:
                    case DataBaseType.NVARCHAR2:
                    case DataBaseType.RAW:
                    case DataBaseType.LONG:
                    case DataBaseType.LONG_RAW:
                    case DataBaseType.BINARY_FLOAT:
                    case DataBaseType.BINARY_DOUBLE:
                        // These types get a Length property only, taken from dataType.Size.
                        bLength = true;
                        break;
                    case DataBaseType.NUMBER:
                        // NUMBER is the only type that shows both precision and scale.
                        bPrecision = true;
                        bScale = true;
                        break;
                    case DataBaseType.FLOAT:
                        bPrecision = true;
                        break;
                    // Interval year-to-month shows its year precision. It is read from the
                    // Precision field below.
                    case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                        bYearPrecision = true;
                        break;
                    // Interval day-to-second shows two values: day precision from Precision and
                    // fractional-second precision from Scale.
                    case DataBaseType.INTERVAL_DAY_TO_SECOND:
                        bDayPrecision = true;
                        bFracSecPrecision = true;
                        break;
                    // These types, like SMALLINT below, show only their type name.
                    case DataBaseType.DATE:
                    case DataBaseType.DECIMAL:
                    case DataBaseType.INTEGER:
                    case DataBaseType.REAL:
                    case DataBaseType.ROWID:
                        break;
                    case DataBaseType.SMALLINT:
                        break;
                    case DataBaseType.TIMESTAMP:
                    // All three timestamp variants show only the fractional-second precision, read
                    // from Scale.
                    case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                    case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                        bFracSecPrecision = true;
                        break;
                    // An unlisted type writes a debug line and fails a debug assertion. Otherwise
                    // it falls through with no facets, so only its enum name is shown.
                    default:
                        OracleSVCDbg.WriteLine( "Unimplemented type {0}", dataType.OracleType.ToString() );
                        Debug.Assert( false, "Nothing has been implemented for this data type." );
                        break;
                }//switch( dataType.OracleType )
            }

            // The Data Type value is set before the base call, but the property is added only
            // after the base has added Connection and Schema.
            PropertyDataType.Value = strDataType;
            PropertyDataType.Visible = true;
            // The base overload reads omoObj.OwnerSchemaName and makes Schema visible, so omoObj
            // must be non-null here.
            base.OnPopProperties( omoObj );
            Properties.AddProperty( PropertyDataType );
            if( bLength )
            {
                PropertyDataTypeLength.Value = dataType.Size;
                Properties.AddProperty( PropertyDataTypeLength );
            }
            if( bLengthSemantics )
            {
                // Upper-cases the enum name with the invariant culture, so the text shown is the
                // same whatever the user's locale.
                PropertyDataTypeLengthSemantics.Value = dataType.LengthSemantics.ToString().ToUpper( CultureInfo.InvariantCulture);
                Properties.AddProperty( PropertyDataTypeLengthSemantics );
            }
            if( bPrecision )
            {
                dTemp = dataType.Precision;
                // A precision of zero is shown as the resource string for "maximum" instead of 0.
                // For example, NUMBER with precision 10 shows 10, and with precision 0 it shows
                // the maximum label.
                if( 0 == dTemp )
                {
                    PropertyDataTypePrecision.Value = OracleSVCRes.GetString( OracleRESStr.PropValueMaximum );
                }
                else
                {
                    PropertyDataTypePrecision.Value = dTemp;
                }
                Properties.AddProperty( PropertyDataTypePrecision );
            }
            if( bDayPrecision )
            {
                // precision stores the day precision
                PropertyDataTypeDayPrecision.Value = dataType.Precision;
                Properties.AddProperty( PropertyDataTypeDayPrecision );
            }
            if( bYearPrecision )
            {
                // precision stores the year precision
                PropertyDataTypeYearPrecision.Value = dataType.Precision;
                Properties.AddProperty( PropertyDataTypeYearPrecision );
            }
            if( bFracSecPrecision )
            {
                // scale stores the fractional second precision
                PropertyDataTypeFracSecPrecision.Value = dataType.Scale;
                Properties.AddProperty( PropertyDataTypeFracSecPrecision );
            }
            if( bScale )
            {
                // Only NUMBER reaches here, with its scale shown as stored.
                PropertyDataTypeScale.Value = dataType.Scale;
                Properties.AddProperty( PropertyDataTypeScale );
            }
            if( bBaseType )
            {
                // strBaseType was filled only in the REF branch; no other path sets bBaseType.
                PropertyBaseType.Value = strBaseType;
                Properties.AddProperty( PropertyBaseType );
            }
        }

        // this one is for the types
        protected void OnPopProperties( string dataTypeName )
        {
            // m_propertyType should've been set to its correct value by now
            // FullName gets popped in the derived class
            // we don't call OnPopProperties on a subnode because this may be a type node
            // in which we don't keep the schema in the node
            base.OnPopProperties();
        }
        #endregion
    }
}
