/*
 * Holds a namespace, a name and a list of methods for one CLR class. Both strings start empty.
 * Methods are kept in the order they were added and read back by zero-based index. GetMethod casts
 * each item to OracleUILCLRMethod.
 */
using System;
using System.Collections;

namespace Oracle.VsDevTools
{

	/// <summary>
	/// Describes a CLR class: its namespace, name and methods.
	/// </summary>
	public sealed class OracleUILCLRClass
	{
		private string m_namespace;
		private string m_name;
		ArrayList m_methods;

		public OracleUILCLRClass()
		{
			m_namespace = String.Empty;
			m_name = String.Empty;
			m_methods = new ArrayList();
		}

		public string Namespace {
			get {
				return m_namespace;
			}
			set {
				m_namespace = value;
			}
		}

		public string Name {
			get {
				return m_name;
			}
			set {
				m_name = value;
			}
		}
		
		public int MethodCount {
			get {
				return m_methods.Count;
			}
		}
	
		public void AddMethod(OracleUILCLRMethod clrMethod) {
			m_methods.Add(clrMethod);
		}

		public OracleUILCLRMethod GetMethod(int index) {
			return (OracleUILCLRMethod)m_methods[index];
		}
	}
}
