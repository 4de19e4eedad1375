/*
 * Pairs a privilege name and grantable flag, passed to the Privilege base, with the name of the
 * object it applies to.
 */
namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for ObjectPrivilege.
	/// </summary>
	public class ObjectPrivilege : Privilege
	{
		private string			m_strObjectName;

		public ObjectPrivilege(string strObjectName, string strPriv, bool bGrantable): base(strPriv,bGrantable)
		{
			m_strObjectName = strObjectName;
		}

		public string ObjectName
		{
			get
			{
				return 	m_strObjectName;
			}
		}
	}
}
