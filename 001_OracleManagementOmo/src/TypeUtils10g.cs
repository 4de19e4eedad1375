/*
 * Builds one shared set of four lookup tables, native, ANSI, PL/SQL and XML, each mapping a type
 * name to a TypeProperties record built from two flags and a TypeInfo category. GetInstance
 * creates the object on first use. The private constructor allocates the four Hashtables that
 * TypeUtilsBase holds and then calls the four Fill overrides, so every table is already populated
 * when a caller first receives the instance. The same name can sit in several tables with
 * different values. For example, FLOAT passes (false, false) in the PL/SQL table but (false, true)
 * in the ANSI table, so a result depends on which table is queried.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	///  10g variation of TypeUtilsBase
	/// </summary>
	internal class TypeUtils10g : TypeUtilsBase
	{
		#region Private data

		/// <summary>
		/// Only one TypeUtils10g instance is required - therefore, 
		/// singleton pattern!
		/// </summary>
		private static TypeUtils10g m_instance;

		#endregion

		/// <summary>
		/// Getting the singleton TypeUtils10g instance
		/// </summary>
		/// <returns>The shared TypeUtils10g instance</returns>
		public static TypeUtils10g GetInstance()
		{
			// The instance is built only when the field is still null. Later calls return the
			// stored object, so the tables are not rebuilt.
			if (m_instance == null)
				m_instance = new TypeUtils10g();
			return m_instance;
		}

		#region Constructor
		
		/// <summary>
		/// Constructor - allocating the maps, and then calling the pure virtual functions 
		/// to fill out the maps - for each type, append a line. 
		/// </summary>
		private TypeUtils10g()
		{
			// The tables must exist before the Fill calls below, because each Fill method writes
			// straight into them with Add.
			NativeTypes  = new Hashtable();
			ANSITypes    = new Hashtable(); 
			PLSQLTypes   = new Hashtable();
			XMLTypes	 = new Hashtable();

			// Hashtable.Add throws ArgumentException on a duplicate key, so a name may appear only
			// once within each table. Repeating a name inside one Fill method would make
			// construction, and so GetInstance, throw.
			FillNative();
			FillANSI();
			FillPLSQL();
			FillXML();
		}
		
		/// <summary>
		/// Fills out the native types hash in 10g
		/// </summary>
		protected override void FillNative()
		{
			// Keys are stored in uppercase and compared with the default string equality, which is
			// case-sensitive. A lookup for "varchar2" does not match the key "VARCHAR2".
			NativeTypes.Add("VARCHAR2", new TypeProperties(true, false, TypeInfo.Character));
			NativeTypes.Add("NVARCHAR2", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			NativeTypes.Add("CHAR", new TypeProperties(true, false, TypeInfo.Character));
			NativeTypes.Add("NCHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			// In this table the second flag is true only for NUMBER and the TIMESTAMP and INTERVAL
			// entries. The first flag is true only for VARCHAR2, NVARCHAR2, CHAR, NCHAR, RAW and
			// UROWID.
			NativeTypes.Add("NUMBER", new TypeProperties(false, true, TypeInfo.Numeric));
			NativeTypes.Add("BINARY_FLOAT", new TypeProperties(false, false, TypeInfo.Numeric));
			NativeTypes.Add("BINARY_DOUBLE", new TypeProperties(false, false, TypeInfo.Numeric));
			NativeTypes.Add("LONG", new TypeProperties(false, false, TypeInfo.Character));
			NativeTypes.Add("RAW", new TypeProperties(true, false, TypeInfo.Binary));
			NativeTypes.Add("LONG RAW", new TypeProperties(false, false, TypeInfo.Binary));
			NativeTypes.Add("DATE", new TypeProperties(false, false, TypeInfo.Date));
			NativeTypes.Add("TIMESTAMP", new TypeProperties(false, true, TypeInfo.Date));
			NativeTypes.Add("TIMESTAMP WITH TIME ZONE", new TypeProperties(false, true, TypeInfo.Date));
			NativeTypes.Add("TIMESTAMP WITH LOCAL TIME ZONE", new TypeProperties(false, true, TypeInfo.Date));
			NativeTypes.Add("INTERVAL YEAR TO MONTH", new TypeProperties(false, true, TypeInfo.Date));
			NativeTypes.Add("INTERVAL DAY TO SECOND", new TypeProperties(false, true, TypeInfo.Date));
			NativeTypes.Add("ROWID", new TypeProperties(false, false, TypeInfo.Rowid));
			NativeTypes.Add("UROWID", new TypeProperties(true, false, TypeInfo.Rowid));
			NativeTypes.Add("CLOB", new TypeProperties(false, false, TypeInfo.Lob));
			NativeTypes.Add("NCLOB", new TypeProperties(false, false, TypeInfo.Lob));
			NativeTypes.Add("BLOB", new TypeProperties(false, false, TypeInfo.Lob));
			NativeTypes.Add("BFILE", new TypeProperties(false, false, TypeInfo.Lob));
			// XMLTYPE is filed here under TypeInfo.System, while FillXML registers the same name
			// under TypeInfo.XML, so the category returned depends on the table consulted.
			NativeTypes.Add("XMLTYPE", new TypeProperties(false, false, TypeInfo.System));
			NativeTypes.Add("REF", new TypeProperties(false, false, TypeInfo.Reference));
			NativeTypes.Add("USERDEFINEDTYPE", new TypeProperties(false, false, TypeInfo.Special));
			// MLSLABEL is grouped with ROWID under TypeInfo.Rowid, matching its entry in the
			// PL/SQL table.
			NativeTypes.Add("MLSLABEL", new TypeProperties(false, false, TypeInfo.Rowid));
		}
		
		/// <summary>
		/// Fills out the PL/SQL hash in 10g
		/// </summary>
		protected override void FillPLSQL()
		{
			// The PL/SQL table repeats most native names with the same flags. It also adds names
			// found only here, such as STRING, PLS_INTEGER, BOOLEAN and SYS_REFCURSOR.
			PLSQLTypes.Add("VARCHAR2", new TypeProperties(true, false, TypeInfo.Character));
			PLSQLTypes.Add("VARCHAR", new TypeProperties(true, false, TypeInfo.Character));
			PLSQLTypes.Add("STRING", new TypeProperties(true, false, TypeInfo.Character));
			PLSQLTypes.Add("NVARCHAR2", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			PLSQLTypes.Add("CHAR", new TypeProperties(true, false, TypeInfo.Character));
			PLSQLTypes.Add("CHARACTER", new TypeProperties(true, false, TypeInfo.Character));
			PLSQLTypes.Add("NCHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			PLSQLTypes.Add("NUMBER", new TypeProperties(false, true, TypeInfo.Numeric));
			// Here DEC, DECIMAL and NUMERIC pass false as the second flag, while NUMBER keeps
			// true. In the ANSI table, DECIMAL and NUMERIC take true instead.
			PLSQLTypes.Add("DEC", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("DECIMAL", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("DOUBLE PRECISION", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("FLOAT", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("INT", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("NUMERIC", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("REAL", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("SMALLINT", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("PLS_INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));
			// BOOLEAN is the only entry in any of the four tables with the TypeInfo.Boolean
			// category.
			PLSQLTypes.Add("BOOLEAN", new TypeProperties(false, false, TypeInfo.Boolean));
	
			// Additions in 10g version
			PLSQLTypes.Add("BINARY_FLOAT", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("BINARY_DOUBLE", new TypeProperties(false, false, TypeInfo.Numeric));
			// BINARY_INTEGER and its subtypes NATURAL, NATURALN, POSITIVE, POSITIVEN and SIGNTYPE
			// all share the same flags as PLS_INTEGER: both false, Numeric.
			PLSQLTypes.Add("BINARY_INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("NATURAL", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("NATURALN", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("POSITIVE", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("POSITIVEN", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("SIGNTYPE", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("LONG", new TypeProperties(false, false, TypeInfo.Character));
			PLSQLTypes.Add("RAW", new TypeProperties(true, false, TypeInfo.Binary));
			PLSQLTypes.Add("LONG RAW", new TypeProperties(false, false, TypeInfo.Binary));
			PLSQLTypes.Add("DATE", new TypeProperties(false, false, TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP", new TypeProperties(false, true, TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP WITH TIME ZONE", new TypeProperties(false, true, TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP WITH LOCAL TIME ZONE", new TypeProperties(false, true, TypeInfo.Date));
			PLSQLTypes.Add("INTERVAL YEAR TO MONTH", new TypeProperties(false, true, TypeInfo.Date));
			PLSQLTypes.Add("INTERVAL DAY TO SECOND", new TypeProperties(false, true, TypeInfo.Date));
			PLSQLTypes.Add("ROWID", new TypeProperties(false, false, TypeInfo.Rowid));
			PLSQLTypes.Add("MLSLABEL", new TypeProperties(false, false, TypeInfo.Rowid));
			PLSQLTypes.Add("UROWID", new TypeProperties(true, false, TypeInfo.Rowid));
			PLSQLTypes.Add("CLOB", new TypeProperties(false, false, TypeInfo.Lob));
			PLSQLTypes.Add("NCLOB", new TypeProperties(false, false, TypeInfo.Lob));
			PLSQLTypes.Add("BLOB", new TypeProperties(false, false, TypeInfo.Lob));
			PLSQLTypes.Add("BFILE", new TypeProperties(false, false, TypeInfo.Lob));
			PLSQLTypes.Add("REF", new TypeProperties(false, false, TypeInfo.Reference));
			// cursor assignable
			PLSQLTypes.Add("SYS_REFCURSOR", new TypeProperties(false, false, TypeInfo.System));
			// The unconstrained date and interval names take false for both flags, unlike the
			// TIMESTAMP and INTERVAL entries above, which pass true as the second flag.
			PLSQLTypes.Add("TIMESTAMP_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP_TZ_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));
			PLSQLTypes.Add("TIMESTAMP_LTZ_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));
			PLSQLTypes.Add("YMINTERVAL_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));
			PLSQLTypes.Add("DSINTERVAL_UNCONSTRAINED", new TypeProperties(false, false, TypeInfo.Date));
			PLSQLTypes.Add("XMLTYPE", new TypeProperties(false, false, TypeInfo.System));
			// USERDEFINEDTYPE appears in both the native and the PL/SQL tables, each time under
			// TypeInfo.Special with both flags false.
			PLSQLTypes.Add("USERDEFINEDTYPE", new TypeProperties(false, false, TypeInfo.Special));
		}
		
		/// <summary>
		/// Fills out the ANSI hash in 10g
		/// </summary>
		protected override void FillANSI()
		{
			// The ANSI table holds only character and numeric names. Every character entry passes
			// true as the first flag, and of the numeric entries only NUMERIC, DECIMAL and FLOAT
			// pass true as the second.
			ANSITypes.Add("CHARACTER", new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("CHAR", new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("CHARACTER VARYING", new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("CHAR VARYING", new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("NATIONAL CHARACTER", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NCHAR", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHARACTER VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHAR VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NCHAR VARYING", new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NUMERIC", new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("DECIMAL", new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("INT", new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("SMALLINT", new TypeProperties(false, false, TypeInfo.Numeric));
			// FLOAT differs by table: here the second flag is true, while the PL/SQL entry for
			// FLOAT passes false.
			ANSITypes.Add("FLOAT", new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("DOUBLE PRECISION", new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("REAL", new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("VARCHAR", new TypeProperties(true, false, TypeInfo.Character));
			// LONG VARCHAR exists only in this table. The native and PL/SQL tables have LONG, with
			// the first flag false, instead.
			ANSITypes.Add("LONG VARCHAR", new TypeProperties(true, false, TypeInfo.Character));
		}

		/// <summary>
		/// Fills out the XML hash in 10g
		/// </summary>
		protected override void FillXML()
		{
			// The XML table holds this single entry, so any name other than "XMLTYPE" finds
			// nothing in it.
			XMLTypes.Add("XMLTYPE", new TypeProperties(false, false, TypeInfo.XML));
		}
		
		#endregion

	}
}
