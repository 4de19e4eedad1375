/*
 * Keeps one shared instance whose four hashtables map upper-case type names to TypeProperties
 * records: one table each for native, ANSI, PL/SQL and XML names. GetInstance creates the instance
 * on its first call. The private constructor allocates the tables and fills each through the
 * overrides below, so the tables are complete before the instance is returned. A name can sit in
 * several tables with different flags or category, so a lookup's answer depends on which table is
 * consulted.
 */
using System;
using System.Collections;
namespace Oracle.Management.Omo
{
	/// <summary>
	/// Supplies the fill overrides for the tables declared in TypeUtilsBase.
	/// </summary>
	internal class TypeUtils9iR1 : TypeUtilsBase
	{
		private static TypeUtils9iR1 m_instance;
		
		/*------------------ Singleton Pattern: Start  ---------------------------*/
		public static TypeUtils9iR1 GetInstance()
		{
			// The first call builds the instance and fills every table; later calls return that
			// same object with its tables as already filled.
			if (m_instance == null)
			{
				m_instance = new TypeUtils9iR1();
			}

			return m_instance;
		}

		/// <summary>
		/// Private, so GetInstance is the only way to obtain an instance. The tables must exist
		/// before the Fill calls, because each Fill adds directly into its table.
		/// </summary>
		private TypeUtils9iR1()
		{
			NativeTypes = new Hashtable();
			ANSITypes = new Hashtable();
			PLSQLTypes = new Hashtable();
			XMLTypes = new Hashtable();

			FillNative();
			FillANSI();
			FillPLSQL();
			FillXML();
		}
		/*------------------ Singleton Pattern: End ---------------------------*/
		
		protected override void FillNative()
		{
// Character
			NativeTypes.Add("VARCHAR2",new TypeProperties(true,false,TypeInfo.Character));
			// Hashtable.Add throws ArgumentException on a repeated key, so each name may appear
			// only once per table. Keys compare case-sensitively by default, so lookups need the
			// exact upper-case spelling used here.
			NativeTypes.Add("NVARCHAR2", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			NativeTypes.Add("CHAR",new TypeProperties(true,false,TypeInfo.Character));
			NativeTypes.Add("NCHAR", new TypeProperties(true, false,TypeInfo.NationalCharacter));
// Numeric
			NativeTypes.Add("NUMBER",new TypeProperties(false,true,TypeInfo.Numeric));
// Character
			NativeTypes.Add("LONG",new TypeProperties(false,false,TypeInfo.Character));
//Binary
			NativeTypes.Add("RAW",new TypeProperties(true,false,TypeInfo.Binary));
			NativeTypes.Add("LONG RAW",new TypeProperties(false,false,TypeInfo.Binary));
// Date/Time
			NativeTypes.Add("DATE",new TypeProperties(false,false,TypeInfo.Date));
			// The TIMESTAMP and INTERVAL entries set the second flag, as NUMBER does, while DATE
			// sets neither flag.
			NativeTypes.Add("TIMESTAMP",new TypeProperties(false,true,TypeInfo.Date));
			NativeTypes.Add("TIMESTAMP WITH TIME ZONE",new TypeProperties(false,true,TypeInfo.Date));
			NativeTypes.Add("TIMESTAMP WITH LOCAL TIME ZONE",new TypeProperties(false,true,TypeInfo.Date));
			NativeTypes.Add("INTERVAL YEAR TO MONTH",new TypeProperties(false,true,TypeInfo.Date));
			NativeTypes.Add("INTERVAL DAY TO SECOND",new TypeProperties(false,true,TypeInfo.Date));
			
//			Rowid
			NativeTypes.Add("ROWID",new TypeProperties(false,false,TypeInfo.Rowid));
			// UROWID sets the first flag; ROWID does not.
			NativeTypes.Add("UROWID",new TypeProperties(true,false,TypeInfo.Rowid));
//	 LOB
			NativeTypes.Add("CLOB",new TypeProperties(false,false,TypeInfo.Lob));
			NativeTypes.Add("NCLOB",new TypeProperties(false,false,TypeInfo.Lob));
			NativeTypes.Add("BLOB",new TypeProperties(false,false,TypeInfo.Lob));
			NativeTypes.Add("BFILE",new TypeProperties(false,false,TypeInfo.Lob));
// XML
			NativeTypes.Add("XMLTYPE",new TypeProperties(false,false,TypeInfo.System));
//Reference Types
			NativeTypes.Add("REF",new TypeProperties(false,false,TypeInfo.Reference));
//System
			NativeTypes.Add("MLSLABEL",new TypeProperties(false,false,TypeInfo.Rowid));
			// MLSLABEL is filed under TypeInfo.Rowid and XMLTYPE under TypeInfo.System here.
			// USERDEFINEDTYPE is a single key under TypeInfo.Special.
			NativeTypes.Add("USERDEFINEDTYPE",new TypeProperties(false,false,TypeInfo.Special));
		}
		
		/// <summary>
		/// Repeats most native names and adds PL/SQL numeric subtypes, BOOLEAN, SYS_REFCURSOR,
		/// STRING and the *_UNCONSTRAINED date and interval names.
		/// </summary>
		protected override void FillPLSQL()
		{
// Character
			PLSQLTypes.Add("CHAR",new TypeProperties(true,false,TypeInfo.Character));
			PLSQLTypes.Add("VARCHAR2",new TypeProperties(true,false,TypeInfo.Character));
			PLSQLTypes.Add("NCHAR",new TypeProperties(true,false,TypeInfo.NationalCharacter));
			PLSQLTypes.Add("NVARCHAR2",new TypeProperties(true,false,TypeInfo.NationalCharacter));
			PLSQLTypes.Add("LONG",new TypeProperties(false,false,TypeInfo.Character));
//Binary
			PLSQLTypes.Add("RAW", new TypeProperties(true, false, TypeInfo.Binary));
			PLSQLTypes.Add("LONG RAW", new TypeProperties(false, false, TypeInfo.Binary));
// Date/Time
			PLSQLTypes.Add("DATE",new TypeProperties(false,false,TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP",new TypeProperties(false,true,TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP WITH TIME ZONE",new TypeProperties(false,true,TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP WITH LOCAL TIME ZONE",new TypeProperties(false,true,TypeInfo.Date));
			PLSQLTypes.Add("INTERVAL YEAR TO MONTH",new TypeProperties(false,true,TypeInfo.Date));
			PLSQLTypes.Add("INTERVAL DAY TO SECOND",new TypeProperties(false,true,TypeInfo.Date));
//LOB
			PLSQLTypes.Add("BLOB",new TypeProperties(false,false,TypeInfo.Lob));
			PLSQLTypes.Add("CLOB",new TypeProperties(false,false,TypeInfo.Lob));
			PLSQLTypes.Add("NCLOB",new TypeProperties(false,false,TypeInfo.Lob));
			PLSQLTypes.Add("BFILE",new TypeProperties(false,false,TypeInfo.Lob));
//Rowid
			PLSQLTypes.Add("ROWID",new TypeProperties(false,false,TypeInfo.Rowid));
			PLSQLTypes.Add("UROWID",new TypeProperties(true,false,TypeInfo.Rowid));
// Numeric
			PLSQLTypes.Add("BINARY_INTEGER",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("DEC",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("DECIMAL",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("DOUBLE PRECISION",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("FLOAT",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("INT",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("INTEGER",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("NATURAL",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("NATURALN",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("NUMBER",new TypeProperties(false,true,TypeInfo.Numeric));
			PLSQLTypes.Add("NUMERIC",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("PLS_INTEGER",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("POSITIVE",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("POSITIVEN",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("REAL",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("SIGNTYPE",new TypeProperties(false,false,TypeInfo.Numeric));
			PLSQLTypes.Add("SMALLINT",new TypeProperties(false,false,TypeInfo.Numeric));
//Boolean
			PLSQLTypes.Add("BOOLEAN",new TypeProperties(false,false,TypeInfo.Boolean));
// Strings
			PLSQLTypes.Add("CHARACTER",new TypeProperties(true,false,TypeInfo.Character));
			PLSQLTypes.Add("STRING",new TypeProperties(true,false,TypeInfo.Character));
			PLSQLTypes.Add("VARCHAR",new TypeProperties(true,false,TypeInfo.Character));
// Reference Types
			PLSQLTypes.Add("REF",new TypeProperties(false,false,TypeInfo.Reference));
//System
			PLSQLTypes.Add("SYS_REFCURSOR",new TypeProperties(false,false,TypeInfo.System));
			// The *_UNCONSTRAINED names fall under Date with both flags false, unlike TIMESTAMP
			// and the INTERVAL types above.
			PLSQLTypes.Add("TIMESTAMP_UNCONSTRAINED",new TypeProperties(false,false,TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP_TZ_UNCONSTRAINED",new TypeProperties(false,false,TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP_LTZ_UNCONSTRAINED",new TypeProperties(false,false,TypeInfo.Date));
			PLSQLTypes.Add("YMINTERVAL_UNCONSTRAINED",new TypeProperties(false,false,TypeInfo.Date));
			PLSQLTypes.Add("DSINTERVAL_UNCONSTRAINED",new TypeProperties(false,false,TypeInfo.Date));
			PLSQLTypes.Add("MLSLABEL",new TypeProperties(false,false,TypeInfo.Rowid));
// XML
			PLSQLTypes.Add("XMLTYPE",new TypeProperties(false,false,TypeInfo.System));
//User-Defined Types
			PLSQLTypes.Add("USERDEFINEDTYPE",new TypeProperties(false,false,TypeInfo.Special));
		}

		/// <summary>
		/// Multi-word names are single keys with one space between words, e.g. "NATIONAL CHAR
		/// VARYING", so a lookup must match that spacing exactly.
		/// </summary>
		protected override void FillANSI()
		{
			ANSITypes.Add("CHARACTER", new TypeProperties(true,false,TypeInfo.Character));
			ANSITypes.Add("CHAR", new TypeProperties(true,false,TypeInfo.Character));
			ANSITypes.Add("CHARACTER VARYING", new TypeProperties(true,false,TypeInfo.Character));
			ANSITypes.Add("CHAR VARYING", new TypeProperties(true,false,TypeInfo.Character));
			ANSITypes.Add("NATIONAL CHARACTER", new TypeProperties(true,false,TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHAR", new TypeProperties(true,false,TypeInfo.NationalCharacter));
			ANSITypes.Add("NCHAR", new TypeProperties(true,false,TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHARACTER VARYING", new TypeProperties(true,false,TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHAR VARYING", new TypeProperties(true,false,TypeInfo.NationalCharacter));
			ANSITypes.Add("NCHAR VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));
// Numerics
			ANSITypes.Add("NUMERIC", new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("DECIMAL", new TypeProperties(false,true, TypeInfo.Numeric));
			ANSITypes.Add("INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("INT", new TypeProperties(false,false, TypeInfo.Numeric));
			ANSITypes.Add("SMALLINT", new TypeProperties(false,false, TypeInfo.Numeric));
			ANSITypes.Add("FLOAT", new TypeProperties(false,true, TypeInfo.Numeric));
			ANSITypes.Add("DOUBLE PRECISION", new TypeProperties(false,false, TypeInfo.Numeric));
			ANSITypes.Add("REAL", new TypeProperties(false, false, TypeInfo.Numeric));
			// VARCHAR and LONG VARCHAR are Character entries with the first flag set, like
			// CHARACTER VARYING above.
			ANSITypes.Add("VARCHAR", new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("LONG VARCHAR", new TypeProperties(true,false,TypeInfo.Character));
		}

		/// <summary>
		/// A single entry: XMLTYPE here carries TypeInfo.XML, while the native and PL/SQL tables
		/// list it as TypeInfo.System.
		/// </summary>
		protected override void FillXML()
		{
			XMLTypes.Add("XMLTYPE",new TypeProperties(false,false,TypeInfo.XML));
		}
	}
}
