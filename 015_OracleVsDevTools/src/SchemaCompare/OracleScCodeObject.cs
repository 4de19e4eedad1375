/*
 * Holds the settings shared by code objects for schema comparison: seven string attributes plus
 * two child field objects, one for PL/SQL settings and one for source. Its structural type is
 * always Composite. The child fields are created by the field initializers, and the constructor
 * then points each one's Parent back at this object. Derived types inherit this wiring and add
 * their own object type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	internal abstract class OracleScCodeObject : OracleScObject
	{
		public override OracleScObjectStructuralType StructuralType
		{
			get { return OracleScObjectStructuralType.Composite; }
		}

		public OracleScPlSqlSettingsField PlSqlSettings
		{
			get { return m_vPlSqlSettings; }
			set { m_vPlSqlSettings = value; }
		}

		public OracleScCodeObjectSourceField Source
		{
			get { return m_vSource; }
			set { m_vSource = value; }
		}

		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		public string Aggregate
		{
			get { return m_vAggregate; }
			set { m_vAggregate = value; }
		}

		public string Pipelined
		{
			get { return m_vPipelined; }
			set { m_vPipelined = value; }
		}

		public string Parallel
		{
			get { return m_vParallel; }
			set { m_vParallel = value; }
		}

		public string Interface
		{
			get { return m_vInterface; }
			set { m_vInterface = value; }
		}

		public string Deterministic
		{
			get { return m_vDeterministic; }
			set { m_vDeterministic = value; }
		}

		public string AuthID
		{
			get { return m_vAuthID; }
			set { m_vAuthID = value; }
		}

		protected string m_vOwner;
		protected string m_vAggregate;
		protected string m_vPipelined;
		protected string m_vParallel;
		protected string m_vInterface;
		protected string m_vDeterministic;
		protected string m_vAuthID;
		protected OracleScPlSqlSettingsField m_vPlSqlSettings = new OracleScPlSqlSettingsField();
		protected OracleScCodeObjectSourceField m_vSource = new OracleScCodeObjectSourceField();

		/// <summary>
		/// The field initializers run before this body, so both child fields already exist when
		/// their Parent is set here. An object later assigned through the PlSqlSettings or Source
		/// setter does not get its Parent set by this class.
		/// </summary>
		public OracleScCodeObject()
		{
			m_vPlSqlSettings.Parent = this;
			m_vSource.Parent = this;
		}
	}
}
