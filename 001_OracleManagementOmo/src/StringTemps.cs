/*
 * Holds one piece of SQL text or a nested array of pieces, and joins arrays of pieces into one
 * statement. Setting Value switches a piece to plain text, with null becoming empty. Setting
 * ValuseAsArray switches it to an array.
 */
using System;
using System.Text;
using System.Data.Common;
using Oracle.DataAccess.Types; 
using Oracle.DataAccess.Client;
namespace Oracle.Management.Omo
{
	public class StringTemps
	{
		private string m_string;
		private StringTemps [] m_arrayStringTemps;
		private bool m_valIsArray;
		private bool m_addSpaceBefore=true;
		
		public StringTemps (string str)
		{
			if (str!=null)
			{
				m_string=str;
			}
			else
			{
				m_string=string.Empty;
			}
			m_valIsArray=false;
		}

		public StringTemps (StringTemps [] strArray)
		{
			if (strArray==null)
			{
				throw new System.ArgumentNullException("strArray");
			}

			m_arrayStringTemps  = strArray;
			m_valIsArray=true;
		}
		
		public StringTemps ()
		{
			m_string=string.Empty;
			m_valIsArray=false;
		}

		public string Value
		{
			get 
			{
				return m_string;
			}
			set 
			{
				m_string=(value!=null) ? value : string.Empty;
				m_valIsArray=false;
				
			}
		}

		public StringTemps [] ValuseAsArray
		{
			get 
			{
				if (m_valIsArray)
				{
					return m_arrayStringTemps;
				}
				return null;
			}
			set 
			{
				if (value==null)
				{
					throw new System.ArgumentNullException();
				}
				
				m_arrayStringTemps=value;
				m_valIsArray=true;
			}
		}

		public bool AddSpaceBefore
		{
			get 
			{
				return m_addSpaceBefore;
			}
			set 
			{
				m_addSpaceBefore=value;
			}
		}

		/// <summary>
		/// Skips null and empty pieces and puts a space before every later piece whose
		/// AddSpaceBefore is true. For example, ["ALTER TYPE", "", "ADD"] gives "ALTER TYPE ADD"
		/// with no double space. Nested arrays are joined first by recursion.
		/// </summary>
		public static string GetStringStmtFromArray (StringTemps [] stringArray)
		{
			StringBuilder  retString=new StringBuilder (256);
			retString.Append (string.Empty);
			bool first= true;
			foreach (StringTemps tmpstr in stringArray)
			{
				if ( tmpstr != null)
				{
					string tmpVal;
					if (tmpstr.m_valIsArray)
					{
						tmpVal =GetStringStmtFromArray (tmpstr.ValuseAsArray);
					}
					else
					{
						tmpVal=tmpstr.Value;
					}
					if (tmpVal.Length!=0)
					{
						// The first non-empty piece never gets a leading space; a piece with
						// AddSpaceBefore false is glued to the text before it.
						if ( ( ! first ) && (  tmpstr.AddSpaceBefore  ) )
						{
							retString.Append (" ").Append (tmpVal);
						}
						else
						{
							retString.Append (tmpVal);
							first= false;
						}
					}
				}
			}
			return retString.ToString ();
		}
	}
}
