/*
 * Holds the Oracle 8i data-type catalog as four hashtables (native SQL, ANSI, PL/SQL and XML),
 * keyed by uppercase type name and mapping to a TypeProperties of two flags plus a TypeInfo
 * category. A single lazily created instance fills all four once in its private constructor
 * through the overridden Fill methods, and the XML table stays empty. Across the entries, the
 * first flag is set for the character, national-character, RAW and UROWID types. The second flag
 * is set only for NUMBER and a few ANSI numeric names.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for TypeUtils.
	/// </summary>
	internal class TypeUtils8i : TypeUtilsBase
	{

		/// <summary>
		/// Shared by every caller of GetInstance.
		/// </summary>
		private static TypeUtils8i m_instance ;

		/// <summary>
		/// The first call builds and fills the catalog, and every later call returns that same
		/// object.
		/// </summary>
		public static TypeUtils8i GetInstance()
		{
			if (m_instance == null) 
			{
				m_instance = new TypeUtils8i();
			}
			return m_instance;
		}

		private TypeUtils8i()
		{
			// The tables must exist before the Fill calls add to them. Hashtable.Add throws on a
			// duplicate key, so repeating a name within one Fill method would make the
			// constructor, and so GetInstance, fail.
			NativeTypes	= new Hashtable();
			ANSITypes		= new Hashtable();
			PLSQLTypes	= new Hashtable();
			XMLTypes		= new Hashtable();

			FillNative();
			FillANSI();
			FillPLSQL();
			FillXML();
		}

		protected override void FillNative()
		{
			// For example, VARCHAR2 maps to (true, false, Character) and NUMBER maps to (false,
			// true, Numeric).
			NativeTypes.Add("VARCHAR2",	 new TypeProperties(true,  false, TypeInfo.Character));
			NativeTypes.Add("NVARCHAR2", new TypeProperties(true,  false, TypeInfo.NationalCharacter));
			NativeTypes.Add("CHAR",		 new TypeProperties(true,  false, TypeInfo.Character));
			NativeTypes.Add("NCHAR",		 new TypeProperties(true,  false, TypeInfo.NationalCharacter));
			NativeTypes.Add("NUMBER",		 new TypeProperties(false, true, TypeInfo.Numeric));
			NativeTypes.Add("LONG",			 new TypeProperties(false, false,TypeInfo.Character));
			NativeTypes.Add("RAW",			 new TypeProperties(true,  false,TypeInfo.Binary));
			NativeTypes.Add("LONG RAW",	 new TypeProperties(false, false,TypeInfo.Binary));
			NativeTypes.Add("REF",			 new TypeProperties(false, false,TypeInfo.Reference));
			NativeTypes.Add("DATE",			 new TypeProperties(false, false,TypeInfo.Date));
			NativeTypes.Add("ROWID",		 new TypeProperties(false, false,TypeInfo.Rowid));
			NativeTypes.Add("UROWID",		 new TypeProperties(true, false,TypeInfo.Rowid));
			// MLSLABEL is given the Rowid category, the same as ROWID and UROWID.
			NativeTypes.Add("MLSLABEL",	 new TypeProperties(false, false,TypeInfo.Rowid));
			NativeTypes.Add("CLOB",			 new TypeProperties(false, false,TypeInfo.Lob));
			NativeTypes.Add("NCLOB",		 new TypeProperties(false, false,TypeInfo.Lob));
			NativeTypes.Add("BLOB",			 new TypeProperties(false, false,TypeInfo.Lob));
			NativeTypes.Add("BFILE",		 new TypeProperties(false, false,TypeInfo.Lob));

			// This is the only native entry with the Special category; the PL/SQL table has the
			// same key.
			NativeTypes.Add ("USERDEFINEDTYPE", new TypeProperties(false,false, TypeInfo.Special));
		}

		protected override void FillPLSQL()
		{
			// Repeats most native names and adds PL/SQL-only ones. Here only NUMBER has the second
			// flag set, while NUMERIC, DEC and DECIMAL are false, unlike in the ANSI table.
			PLSQLTypes.Add("CHAR",			 new TypeProperties(true,   false, TypeInfo.Character));
			PLSQLTypes.Add("CHARACTER",    new TypeProperties(true,  false, TypeInfo.Character));
			PLSQLTypes.Add("NCHAR",			 new TypeProperties(true,   false, TypeInfo.NationalCharacter));
			PLSQLTypes.Add("NVARCHAR2",		 new TypeProperties(true,   false, TypeInfo.NationalCharacter));
			PLSQLTypes.Add("VARCHAR",	     new TypeProperties(true,  false, TypeInfo.Character));
			PLSQLTypes.Add("VARCHAR2",	     new TypeProperties(true,  false, TypeInfo.Character));
			PLSQLTypes.Add("STRING",		 new TypeProperties(true,  false, TypeInfo.Character));

			PLSQLTypes.Add("NUMBER",	     new TypeProperties(false,  true, TypeInfo.Numeric));
			PLSQLTypes.Add("NUMERIC",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("DEC",			 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("DECIMAL",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("DOUBLE PRECISION", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("FLOAT",			 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("INT",			 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("INTEGER",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("REAL",			 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("SMALLINT",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("PLS_INTEGER",    new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("BINARY_INTEGER", new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("NATURAL",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("NATURALN",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("POSITIVE",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("POSITIVEN",		 new TypeProperties(false, false, TypeInfo.Numeric));
			PLSQLTypes.Add("SIGNTYPE",		 new TypeProperties(false, false, TypeInfo.Numeric));
			// BOOLEAN appears only in the PL/SQL table.
			PLSQLTypes.Add("BOOLEAN",		 new TypeProperties(false, false, TypeInfo.Boolean));

			PLSQLTypes.Add("LONG",			 new TypeProperties(false, false,TypeInfo.Character));
			PLSQLTypes.Add("RAW",			 new TypeProperties(true,  false,TypeInfo.Binary));
			PLSQLTypes.Add("LONG RAW",	 new TypeProperties(false, false,TypeInfo.Binary));
			PLSQLTypes.Add("DATE",			 new TypeProperties(false, false,TypeInfo.Date));
			PLSQLTypes.Add("ROWID",			 new TypeProperties(false, false,TypeInfo.Rowid));
			PLSQLTypes.Add("UROWID",		 new TypeProperties(true, false,TypeInfo.Rowid));
			PLSQLTypes.Add("MLSLABEL",	 new TypeProperties(false, false,TypeInfo.Rowid));
			PLSQLTypes.Add("CLOB",			 new TypeProperties(false, false,TypeInfo.Lob));
			PLSQLTypes.Add("NCLOB",			 new TypeProperties(false, false,TypeInfo.Lob));
			PLSQLTypes.Add("BLOB",			 new TypeProperties(false, false,TypeInfo.Lob));
			PLSQLTypes.Add("BFILE",			 new TypeProperties(false, false,TypeInfo.Lob));
			PLSQLTypes.Add("REF",			 new TypeProperties(false, false,TypeInfo.Reference));
			PLSQLTypes.Add ("USERDEFINEDTYPE", new TypeProperties(false,false, TypeInfo.Special));


		}

		protected override void FillANSI()
		{
			// Several ANSI keys contain spaces, such as "CHARACTER VARYING", so lookups must match
			// the whole multi-word name. LONG VARCHAR has the first flag set, unlike the native
			// LONG. FLOAT has the second flag set here but not in the PL/SQL table.
			ANSITypes.Add("CHARACTER",			 new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("CHARACTER VARYING",	 new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("CHAR VARYING",		 new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("CHAR",				 new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("VARCHAR",			 new TypeProperties(true, false, TypeInfo.Character));
			ANSITypes.Add("LONG VARCHAR",		 new TypeProperties(true, false, TypeInfo.Character));

			ANSITypes.Add("NATIONAL CHARACTER",	 new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHAR",		 new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHARACTER VARYING",	 new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NCHAR",					 new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NATIONAL CHAR VARYING",		 new TypeProperties(true, false, TypeInfo.NationalCharacter));
			ANSITypes.Add("NCHAR VARYING",				 new TypeProperties(true, false, TypeInfo.NationalCharacter));

			ANSITypes.Add("NUMERIC",			 new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("DECIMAL",			 new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("DEC",				 new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("INTEGER",			 new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("INT",				 new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("SMALLINT",			 new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("FLOAT",				 new TypeProperties(false, true, TypeInfo.Numeric));
			ANSITypes.Add("DOUBLE PRECISION", new TypeProperties(false, false, TypeInfo.Numeric));
			ANSITypes.Add("REAL",				 new TypeProperties(false, false, TypeInfo.Numeric));
		}

		/// <summary>
		/// Left empty, so any lookup in XMLTypes finds nothing on this version.
		/// </summary>
		protected override void FillXML()
		{
			// no XML types exist in oracle 8i
		}

	}
}
