/*
 * Abstract base for Oracle type lookups. Subclasses implement Fill methods for four Hashtables of
 * type properties keyed by type name (native, PL/SQL, ANSI and XML). This class answers name
 * lookups against those tables, checks names against a fixed sorted list of user-defined type
 * kinds, and supplies default sequence bounds. The constructor does not create the tables, so
 * lookups need them assigned first.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    abstract class TypeUtilsBase
    {
        /// <summary>
        /// Default sequence bounds for each direction, set in the constructor and used by
        /// GetSequenceMinMaxDefaults and the two Check methods.
        /// </summary>
        protected decimal MINASCENDINGDEF;
        protected decimal MINDESCENDINGDEF;
        protected decimal MAXASCENDINGDEF;
        protected decimal MAXDESCENDINGDEF;
        
        
        protected System.Collections.Hashtable NativeTypes;
        protected System.Collections.Hashtable PLSQLTypes;
        protected System.Collections.Hashtable ANSITypes;    
        protected System.Collections.Hashtable XMLTypes;

        internal TypeUtilsBase()
        {
            MINASCENDINGDEF = ((decimal)1);
            MINDESCENDINGDEF = new decimal(-469762049, -590869294, 5421010, true, 0);
            MAXASCENDINGDEF = new decimal(-402653185, -1613725636, 54210108, false, 0);
            MAXDESCENDINGDEF = new decimal(-1);

            UserDefinedType = new string[]{"OBJECT", "TABLE", "RECORD", "USERDEFINEDTYPE", "VARRAY", "REF", "REF CURSOR", "SYS_REFCURSOR", "XMLTYPE"};
            // Sorted here because IsDefinedType does a binary search, which needs the same default
            // ordering the sort used.
            Array.Sort(UserDefinedType);                     
        }
        internal bool IsXML(string pTypeName)
        {
            if ( XMLTypes.ContainsKey(pTypeName) )
                return true;
            
            return false;
        }

        /// <summary>
        /// Checks the type's database name first; for a user-defined type it also tries the type's
        /// own name, upper-cased and trimmed.
        /// </summary>
        internal bool IsXML(OracleDataType type)
        {
            if (XMLTypes.ContainsKey(Utils.GetDatabaseType(type.OracleType)))
                return true;

            if (type.OracleType == DataBaseType.USERDEFINEDTYPE &&
                XMLTypes.ContainsKey(type.UserDefinedType.ToUpper().Trim()))
                return true;

            return false;
        }
        abstract protected void FillNative();
        abstract protected void FillPLSQL();
        abstract protected void FillANSI();
        abstract protected void FillXML();

        private string[] UserDefinedType;
        
        internal bool IsDefinedType(string pTypeName)
        {
            return (Array.BinarySearch(UserDefinedType, pTypeName) >= 0);
        }

        /// <summary>
        /// Looks in the native, then ANSI, then XML tables, and the first hit wins. A Hashtable
        /// miss yields null, so an unknown name falls through to a new NotExists TypeProperties
        /// rather than returning null.
        /// </summary>
        internal TypeProperties GetOracleTypeAttributes(string pTypeName)
        {            
            Object l_TypeProp = null;
            
            l_TypeProp = NativeTypes[(object) pTypeName];
            if ( l_TypeProp != null)
                return (TypeProperties) l_TypeProp;

            l_TypeProp = ANSITypes[(object) pTypeName];
            if ( l_TypeProp != null)
                return (TypeProperties) l_TypeProp;

            l_TypeProp = XMLTypes[(object) pTypeName];
            if ( l_TypeProp != null)
                return (TypeProperties) l_TypeProp;

            l_TypeProp = new TypeProperties(false, false, TypeInfo.NotExists);
            return (TypeProperties) l_TypeProp;
        }


        /// <summary>
        /// PL/SQL lookups consult only the PL/SQL and XML tables, in that order.
        /// </summary>
        internal TypeProperties GetPLSQLTypeAttributes(string pTypeName)
        {
            Object l_TypeProp=null;
            
            l_TypeProp = PLSQLTypes[(object) pTypeName];
            if ( l_TypeProp != null)
                return (TypeProperties) l_TypeProp;

            l_TypeProp = XMLTypes[(object) pTypeName];
            if ( l_TypeProp != null)
                return (TypeProperties) l_TypeProp;

            l_TypeProp = new TypeProperties(false, false, TypeInfo.NotExists);
            return (TypeProperties) l_TypeProp;
        }

        internal ArrayList GetNativeString()
        {
	    // Builds a new list of the keys on each call, in Hashtable order; changing it does not
	    // affect the table.
	    ArrayList NativeTypesColl = new ArrayList(NativeTypes.Keys);
	    return NativeTypesColl;
        }

        internal ArrayList GetANSIString()
        {
	    ArrayList ANSITypesColl = new ArrayList(ANSITypes.Keys);
	    return ANSITypesColl;
        }

        internal ArrayList GetPLSQLString()
        {
	    ArrayList PLSQLTypesColl = new ArrayList(PLSQLTypes.Keys);
	    return PLSQLTypesColl;
        }

        /// <summary>
        /// Ascending gives min and start of 1 and max MAXASCENDINGDEF; descending gives min
        /// MINDESCENDINGDEF and max and start of -1.
        /// </summary>
        internal virtual void GetSequenceMinMaxDefaults(ref decimal minValue, ref decimal maxValue, ref decimal startWith, bool isAscending)
        {
            if (isAscending)
            {
                minValue = MINASCENDINGDEF;
                maxValue = MAXASCENDINGDEF;
                startWith = MINASCENDINGDEF;
            }
            else
            {
                minValue = MINDESCENDINGDEF;
                maxValue = MAXDESCENDINGDEF;
                startWith = MAXDESCENDINGDEF;
            }
        }
        
        /// <summary>
        /// True only when the value equals the default for the given direction; for example,
        /// minValue 1 gives true when ascending and false when descending.
        /// </summary>
        internal virtual Boolean CheckMinValue(decimal minValue, bool isAscending)
        {
            if ((isAscending && minValue == MINASCENDINGDEF) || (!isAscending && minValue == MINDESCENDINGDEF))
                return true;

            return false;
        }
        

        internal Boolean CheckMaxValue(decimal maxValue, bool isAscending)
        {
            if ((isAscending && maxValue == MAXASCENDINGDEF) || (!isAscending && maxValue == MAXDESCENDINGDEF))
                return true;

            return false;
        }
    }
}
