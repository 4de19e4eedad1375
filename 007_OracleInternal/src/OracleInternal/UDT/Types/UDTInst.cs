/*
 * Abstract base of UDT value instances. It keeps the UDT type given at construction and exposes
 * that type and its database type; subclasses decide nullness and how resources are released.
 */
using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
	internal abstract class UDTInst : IUDTInst
	{
		protected UDTBasedType m_udtType;

		public abstract bool IsNull { get; }

		public UDTDbType UDTDbType
		{
			get
			{
				return m_udtType.m_udtDbType;
			}
		}

		public UDTBasedType UDTType
		{
			get
			{
				return m_udtType;
			}
		}

		internal static long MaxJsonLength = 9223372036854775807L;

		public abstract void ReleaseResource();

		protected UDTInst(UDTBasedType udtType)
		{
			m_udtType = udtType;
		}
	}
}
