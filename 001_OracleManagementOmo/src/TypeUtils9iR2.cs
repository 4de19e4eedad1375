using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Holds the type catalogue for version 9iR2 in four tables: native column types, ANSI types,
    /// PL/SQL types and XML types. Each entry maps an upper-case type name to TypeProperties(takes
    /// length, takes precision, category). For example, "VARCHAR2" is (true, false, Character)
    /// because it takes a length, and "NUMBER" is (false, true, Numeric) because it takes a
    /// precision. The same name can sit in several tables with different answers. "DECIMAL" and
    /// "FLOAT" take a precision in the ANSI table but not in the PL/SQL table, and "XMLTYPE" is
    /// System in the native and PL/SQL tables but XML in the XML table. A lookup must therefore
    /// choose the table as well as the name.
    /// </summary>
    internal class TypeUtils9iR2:TypeUtilsBase
    {
        //This class contains all of the type information available for version 9iR2.
        private static TypeUtils9iR2 m_instance = null;
        /// <summary>
        /// Use Singleton pattern to get a single instance, as this class does not change for any Oracle Home or version, you only need on instance to be used all over.
        /// </summary>
        public static TypeUtils9iR2 GetInstance()
        {
            // The instance is created on the first call and every later call returns that same
            // object, so the tables are built once per process. The check and the assignment are
            // separate steps with no lock around them.
            if (m_instance == null)
            {
                // All four tables are filled inside this constructor, so the object is complete
                // before it is stored in m_instance. Hashtable.Add throws ArgumentException on a
                // key that is already present. Each Fill method therefore runs only once per
                // instance, and each name may appear only once within a table. Adding a name that
                // already exists in that table fails the whole construction.
                m_instance = new TypeUtils9iR2();
            }
            // Every caller gets the same instance and therefore the same Hashtable objects. Any
            // change a caller makes to a table is seen by every other caller, so the tables are
            // meant to be treated as read-only after construction.
            return m_instance;
        }
        /// <summary>
        /// Fill the 4 hash tables with its corresponding values
        /// </summary>
        private TypeUtils9iR2()
        {
            //Create the tables
            NativeTypes = new Hashtable();
            // The tables must exist before the Fill calls below, because each Fill method calls
            // Add on its table directly. Moving any of these assignments after its Fill call would
            // throw NullReferenceException.
            ANSITypes = new Hashtable();
            // The PL/SQL table is built separately from the native table even though many names
            // match. Several entries differ between the two, for example "DEC", "DECIMAL" and
            // "FLOAT" take no precision here. PL/SQL also has names of its own such as "BOOLEAN",
            // "SYS_REFCURSOR" and the *_UNCONSTRAINED forms.
            PLSQLTypes = new Hashtable();
            // Keys are compared by the default string equality, which is case-sensitive. A lookup
            // for "varchar2" does not find "VARCHAR2", so callers need to supply names in upper
            // case as they are written here. Names made of several words, such as "TIMESTAMP WITH
            // TIME ZONE", must match with single spaces between the words.
            XMLTypes = new Hashtable();
            //Fill the tables with the initial information
            FillNative();
            // Each Fill method writes only to its own table, so the order of these four calls does
            // not change the result. What matters is that each one runs exactly once, after its
            // table has been created.
            FillANSI();
            // The ANSI table maps standard names such as "CHARACTER VARYING" and "NATIONAL CHAR"
            // to their properties. It holds no date, binary or LOB entries, so those names are
            // found only in the native and PL/SQL tables.
            FillPLSQL();
            // The XML table holds a single entry, "XMLTYPE", with category XML. It has no length
            // or precision.
            FillXML();
        }
        /// <summary>
        /// Fills the hash table with its corresponding native types
        /// </summary>
        protected override void FillNative()
        {
            //"VARCHAR2", (nLength, nPrec, nScale) <-->("CHAR", nLength) 
            NativeTypes.Add("VARCHAR2", new TypeProperties(true,false,TypeInfo.Character));// --> VARCHAR2 type 
														    
            //NVARCHAR2(nLength) <--> NCHAR(nLength)           
            NativeTypes.Add("NVARCHAR2", new TypeProperties(true,false,TypeInfo.NationalCharacter)); 
														    
            //CHAR (nLength) <--> CHAR(nLength) 
            NativeTypes.Add("CHAR", new TypeProperties(true,false,TypeInfo.Character));
														    
            //NCHAR (nLength) <--> NCHAR(nLength) 
            NativeTypes.Add("NCHAR", new TypeProperties(true,false,TypeInfo.NationalCharacter)); 
														    
            //NUMBER(nPrecision, nScale) <--> NUMBER(nScale, nPrecision)
            NativeTypes.Add("NUMBER", new TypeProperties(false,true,TypeInfo.Numeric));
			
            //"LONG" <--> LONG(286731) --> CLOB?  not supported
            NativeTypes.Add("LONG", new TypeProperties(false,false,TypeInfo.Character));
			
            //"RAW" <--> RAW(nLength) 
            NativeTypes.Add("RAW", new TypeProperties(true,false,TypeInfo.Binary));

            //LONG RAW <-->LONG VARBINARY? not supported
            NativeTypes.Add("LONG RAW", new TypeProperties(false,false,TypeInfo.Binary));

            //"DATE" 
            NativeTypes.Add("DATE", new TypeProperties(false,false,TypeInfo.Date));
														
            //"TIMESTAMP" 
            NativeTypes.Add("TIMESTAMP", new TypeProperties(false,true,TypeInfo.Date));
														
            //"TIMESTAMP WITH TIME ZONE" TIMESTAMP WITH TIMEZONE
            NativeTypes.Add("TIMESTAMP WITH TIME ZONE", new TypeProperties(false,true,TypeInfo.Date));
														
            //"TIMESTAMP WITH LOCAL TIME ZONE" TIMESTAMP WITH TIMEZONE
            NativeTypes.Add("TIMESTAMP WITH LOCAL TIME ZONE", new TypeProperties(false,true,TypeInfo.Date));
														
            //"INTERVAL YEAR TO MONTH",--> INTERVAL YEARS? 
            NativeTypes.Add("INTERVAL YEAR TO MONTH", new TypeProperties(false,true,TypeInfo.Date));
														
            //"INTERVAL DAY TO SECOND",--> interval days to seconds
            NativeTypes.Add("INTERVAL DAY TO SECOND", new TypeProperties(false,true,TypeInfo.Date));
														
            //"ROWID" <--> ROWID compatible
            NativeTypes.Add("ROWID", new TypeProperties(false,false,TypeInfo.Rowid));
														
            //"UROWID" -->
            NativeTypes.Add("UROWID", new TypeProperties(true,false,TypeInfo.Rowid));
			
            //"MLSLABEL",  <--> ROWID compatible
            NativeTypes.Add("MLSLABEL", new TypeProperties(false,false,TypeInfo.Rowid));
			
            //"CLOB" <--> CLOB
            NativeTypes.Add("CLOB", new TypeProperties(false,false,TypeInfo.Lob));
            
            //"NCLOB" <--> NCLOB
            NativeTypes.Add("NCLOB", new TypeProperties(false,false,TypeInfo.Lob));
														
            //"BLOB" <--> BLOB (9i only supports PUT_TOTAL, GET_TOTAL
            NativeTypes.Add("BLOB", new TypeProperties(false,false,TypeInfo.Lob));
														
            //"BFILE" <--> BFILE (9i compatible)
            NativeTypes.Add("BFILE", new TypeProperties(false,false,TypeInfo.Lob));

            //"XMLTYPE" XMLTYPE
            NativeTypes.Add("XMLTYPE", new TypeProperties(false, false, TypeInfo.System));

            //"REF" <--> STRUCT (with no attibutes)
            NativeTypes.Add("REF", new TypeProperties(false,false,TypeInfo.Reference));
														
            //"USERDEFINEDTYPE" --> STRUCT (with attributes)
            NativeTypes.Add("USERDEFINEDTYPE", new TypeProperties(false,false,TypeInfo.Special));
        }
        /// <summary>
        /// Fills the hash table with its corresponding PLSQL types
        /// </summary>
        protected override void FillPLSQL()
        {
            //"VARCHAR2", maxLength(32767) --> VARCHAR(max_len CHAR)          
            PLSQLTypes.Add("VARCHAR2", new TypeProperties(true, false, TypeInfo.Character));

            //"VARCHAR", "varchar2", "STRING" --> VARCHAR(max_len CHAR)
            PLSQLTypes.Add("VARCHAR", new TypeProperties(true, false, TypeInfo.Character));

            //"STRING" --> VARCHAR(max_len CHAR)
            PLSQLTypes.Add("STRING", new TypeProperties(true, false, TypeInfo.Character));

            //"NVARCHAR2", maxLength(32767) --> NCHAR(max_len) 
            PLSQLTypes.Add("NVARCHAR2", new TypeProperties(true, false, TypeInfo.NationalCharacter));

            //CHAR (maxLength) --> CHAR(maxLength) (nLength Octets but it can take up 4*nLength bytes)
            PLSQLTypes.Add("CHAR", new TypeProperties(true, false, TypeInfo.Character));

            //CHARACTER (maxLength) --> CHAR(maxLength)
            PLSQLTypes.Add("CHARACTER", new TypeProperties(true, false, TypeInfo.Character));

            //NCHAR (maxLength) --> NCHAR(max_len)
            PLSQLTypes.Add("NCHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter));


            //NUMBER(nPrecision, nScale) --> NUMBER(precision, scale)
            PLSQLTypes.Add("NUMBER", new TypeProperties(false, true, TypeInfo.Numeric));

            //DEC(nPrecision, nScale) 
            PLSQLTypes.Add("DEC", new TypeProperties(false, false, TypeInfo.Numeric));

            //DECIMAL(nPrecision, nScale) --> DECIMAL(precision, scale)
            PLSQLTypes.Add("DECIMAL", new TypeProperties(false, false, TypeInfo.Numeric));

            //DOUBLE PRECISION --> DOUBLE PRECISION
            PLSQLTypes.Add("DOUBLE PRECISION", new TypeProperties(false, false, TypeInfo.Numeric));

            //FLOAT(binary_precision) --> FLOAT(binary_precision) 
            PLSQLTypes.Add("FLOAT", new TypeProperties(false, false, TypeInfo.Numeric));

            //INTEGER --> NUMBER?
            PLSQLTypes.Add("INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));

            //INT --> NUMBER?
            PLSQLTypes.Add("INT", new TypeProperties(false, false, TypeInfo.Numeric));

            //NUMERIC --> NUMBER?
            PLSQLTypes.Add("NUMERIC", new TypeProperties(false, false, TypeInfo.Numeric));

            //REAL  --> REAL
            PLSQLTypes.Add("REAL", new TypeProperties(false, false, TypeInfo.Numeric));

            //SMALLINT --> NUMBER(?)            		    
            PLSQLTypes.Add("SMALLINT", new TypeProperties(false, false, TypeInfo.Numeric));

            //PLS_INTEGER
            PLSQLTypes.Add("PLS_INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));

            //BOOLEAN
            PLSQLTypes.Add("BOOLEAN", new TypeProperties(false, false, TypeInfo.Boolean));

            //BINARY_INTEGER
            PLSQLTypes.Add("BINARY_INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));

            //NATURAL
            PLSQLTypes.Add("NATURAL", new TypeProperties(false, false, TypeInfo.Numeric));

            //NATURALN
            PLSQLTypes.Add("NATURALN", new TypeProperties(false, false, TypeInfo.Numeric));

            //POSITIVE
            PLSQLTypes.Add("POSITIVE", new TypeProperties(false, false, TypeInfo.Numeric));

            //POSITIVEN
            PLSQLTypes.Add("POSITIVEN", new TypeProperties(false, false, TypeInfo.Numeric));

            //SIGNTYPE
            PLSQLTypes.Add("SIGNTYPE", new TypeProperties(false, false, TypeInfo.Numeric));

            //"LONG" --> LONG(32760)
            PLSQLTypes.Add("LONG", new TypeProperties(false, false, TypeInfo.Character));

            //"RAW" --> RAW(max_bytes) range 1..16383
            PLSQLTypes.Add("RAW", new TypeProperties(true, false, TypeInfo.Binary));

            //LONG RAW --> LONG RAW 
            PLSQLTypes.Add("LONG RAW", new TypeProperties(false, false, TypeInfo.Binary));

            //"DATE" 
            PLSQLTypes.Add("DATE", new TypeProperties(false, false, TypeInfo.Date));

            //"TIMESTAMP" 
            PLSQLTypes.Add("TIMESTAMP", new TypeProperties(false, true, TypeInfo.Date));

            //"TIMESTAMP WITH TIME ZONE" 
            PLSQLTypes.Add("TIMESTAMP WITH TIME ZONE", new TypeProperties(false, true, TypeInfo.Date));

            //"TIMESTAMP WITH LOCAL TIME ZONE" 
            PLSQLTypes.Add("TIMESTAMP WITH LOCAL TIME ZONE", new TypeProperties(false, true, TypeInfo.Date));

            //"INTERVAL YEAR TO MONTH" 
            PLSQLTypes.Add("INTERVAL YEAR TO MONTH", new TypeProperties(false, true, TypeInfo.Date));

            //"INTERVAL DAY TO SECOND",     
            PLSQLTypes.Add("INTERVAL DAY TO SECOND", new TypeProperties(false, true, TypeInfo.Date));

            //"ROWID" 
            PLSQLTypes.Add("ROWID", new TypeProperties(false, false, TypeInfo.Rowid));

            //"UROWID"
            PLSQLTypes.Add("UROWID", new TypeProperties(true, false, TypeInfo.Rowid));

            //"MLSLABEL",  <--> ROWID compatible
            PLSQLTypes.Add("MLSLABEL", new TypeProperties(false, false, TypeInfo.Rowid));

            //"CLOB" <--> CLOB
            PLSQLTypes.Add("CLOB", new TypeProperties(false, false, TypeInfo.Lob));

            //"NCLOB" <--> NCLOB
            PLSQLTypes.Add("NCLOB", new TypeProperties(false, false, TypeInfo.Lob));

            //"BLOB"
            PLSQLTypes.Add("BLOB", new TypeProperties(false, false, TypeInfo.Lob));

            //"BFILE"
            PLSQLTypes.Add("BFILE", new TypeProperties(false, false, TypeInfo.Lob));

            //"REF" 
            PLSQLTypes.Add("REF", new TypeProperties(false, false, TypeInfo.Reference));

            //SYS_REFCURSOR
            PLSQLTypes.Add("SYS_REFCURSOR", new TypeProperties(false, false, TypeInfo.System));

            //TIMESTAMP(0..9)
            PLSQLTypes.Add("TIMESTAMP_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));

            //TIMESTAMP WITH TIME ZONE
            PLSQLTypes.Add("TIMESTAMP_TZ_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));

            //TIMESTAMP WITH LOCAL TIME ZONE
            PLSQLTypes.Add("TIMESTAMP_LTZ_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));

            //INTERVAL YEAR(leadingprecision) TO MONTH
            PLSQLTypes.Add("YMINTERVAL_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));

            //INTERVAL DAY(leadingprecision) TO SECOND(fsprecision)
            PLSQLTypes.Add("DSINTERVAL_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));

            //XMLTYPE
            PLSQLTypes.Add("XMLTYPE", new TypeProperties(false, false, TypeInfo.System));
            
            //USERDEFINEDTYPE
            PLSQLTypes.Add("USERDEFINEDTYPE", new TypeProperties(false, false, TypeInfo.Special));

        }

        /// <summary>
        /// Fills the hash table with its corresponding ANSI types
        /// </summary>
        protected override void FillANSI()
        {
            //CHARACTER (nLength) <--> VARCHAR2(nLength Octets but it can take up 4*nLength bytes)
            ANSITypes.Add("CHARACTER", new TypeProperties(true, false, TypeInfo.Character));// -> CHARACTER
            //CHAR (nLength) <--> VARCHAR2(nLength Octets but it can take up 4*nLength bytes)
            ANSITypes.Add("CHAR", new TypeProperties(true,false,TypeInfo.Character)); // -> CHARACTER
            //CHARACTER VARYING (nLength) --> VARCHAR2(nLength Octets but it can take up 4*nLength bytes)
            ANSITypes.Add("CHARACTER VARYING",new TypeProperties(true,false,TypeInfo.Character)); // -> CHARACTER VARYING
            //CHAR VARYING (nLength) --> VARCHAR2(nLength Octets but it can take up 4*nLength bytes)
            ANSITypes.Add("CHAR VARYING",new TypeProperties(true, false, TypeInfo.Character)); // -> CHARACTER VARYING
            //NATIONAL CHARACTER (nLength) <--> NCHAR(nLength) 
            ANSITypes.Add("NATIONAL CHARACTER", new TypeProperties(true, false, TypeInfo.NationalCharacter)); // -> NATIONAL CHARACTER
            //NATIONAL CHAR (nLength) <--> NCHAR(nLength)            
            ANSITypes.Add("NATIONAL CHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter));//-> NATIONAL CHARACTER
            //NCHAR (nLength) <--> NCHAR(nLength)
            ANSITypes.Add("NCHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter)); // -> NATIONAL CHARACTER
            //NATIONAL CHARACTER VARYING (nLength) <-> NVARCHAR2(nLength)
            ANSITypes.Add("NATIONAL CHARACTER VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));// -> NATIONAL CHARACTER VARYING
            //NATIONAL CHAR VARYING (nLength) <-> NVARCHAR2(nLength)
            ANSITypes.Add("NATIONAL CHAR VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));// -> NATIONAL CHARACTER VARYING
            //NCHAR VARYING (nLength) <-> NVARCHAR2(nLength)
            ANSITypes.Add("NCHAR VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));// -> NATIONAL CHARACTER VARYING
            //NUMERIC (nPrecision, nScale) <--> NUMBER(nPrecision, nScale)
            ANSITypes.Add("NUMERIC", new TypeProperties(false, true, TypeInfo.Numeric));// -> NUMERIC
            //DECIMAL (nPrecision, nScale) <--> NUMBER(nPrecision, nScale) no LOB support!
            ANSITypes.Add("DECIMAL", new TypeProperties(false, true, TypeInfo.Numeric));// -> DECIMAL
            //INTEGER --> NUMBER 
            ANSITypes.Add("INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));// -> INTEGER
            //INT --> NUMBER
            ANSITypes.Add("INT", new TypeProperties(false, false, TypeInfo.Numeric));// -> INTEGER
            //SMALLINT --> NUMBER
            ANSITypes.Add("SMALLINT", new TypeProperties(false, false, TypeInfo.Numeric));// -> INTEGER
            //FLOAT (precision) <--> NUMBER 
            ANSITypes.Add("FLOAT", new TypeProperties(false, true, TypeInfo.Numeric));// -> FLOAT
            //DOUBLE PRECISION --> Double value 
            ANSITypes.Add("DOUBLE PRECISION", new TypeProperties(false, false, TypeInfo.Numeric));// -> DOUBLE PRECISION
            //REAL --> real
            ANSITypes.Add("REAL", new TypeProperties(false, false, TypeInfo.Numeric));// -> REAL
            //VARCHAR(nPrecision) <--> VARCHAR2(n Octets but it can take up 4*n bytes)
            ANSITypes.Add("VARCHAR",new TypeProperties(true, false, TypeInfo.Character));// -> VARCHAR
            //LONG VARCHAR <--> CLOB?
            ANSITypes.Add("LONG VARCHAR", new TypeProperties(true, false, TypeInfo.Character));// -> LONG VARCHAR
											
        }

        /// <summary>
        /// Fills the hash table with its corresponding XML types
        /// </summary>
        protected override void FillXML()
        {
            //"XMLTYPE" XMLTYPE
            XMLTypes.Add("XMLTYPE", new TypeProperties(false, false, TypeInfo.XML));
        }
    }
}
