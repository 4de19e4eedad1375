/*
 * Wraps the raw byte image of a built-in value inside a UDT. A null or empty image leaves the
 * instance null, and ReleaseResource drops the bytes and marks it null again.
 */
using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
	internal class UDTCustomBuiltInInst : UDTInst, IUDTCustomBuiltInInst, IUDTCustomInst, IUDTInst
	{
		protected byte[] m_bytes;

		protected bool m_bIsNull = true;

		public override bool IsNull
		{
			get
			{
				return m_bIsNull;
			}
		}

		public byte[] OracleBytes
		{
			get
			{
				return m_bytes;
			}
		}

		internal UDTCustomBuiltInInst(UDTBasedType udtType, byte[] image)
			: base(udtType)
		{
			if (image != null && image.Length != 0)
			{
				m_bytes = image;
				m_bIsNull = false;
			}
		}

		public override void ReleaseResource()
		{
			m_bytes = null;
			m_bIsNull = true;
		}
	}
}
