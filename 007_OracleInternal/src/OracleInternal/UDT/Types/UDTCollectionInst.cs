/*
 * Holds the value of a UDT collection type in one of two forms: an element array that the
 * collection type builds from a .NET array, or state set when a custom type of exactly the
 * registered class fills the instance itself through FromCustomObject. SetCollection inspects the
 * input and picks the route. ReleaseResource empties the elements and the length.
 */
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.UDT.Common;
using System;
using OracleInternal.Common;

namespace OracleInternal.UDT.Types
{
	internal class UDTCollectionInst : UDTNamedInst, IUDTCustomNamedInst, IUDTCustomInst, IUDTInst
	{
		internal long m_len = 0;

		internal IUDTCustomInst[] m_elements = null;

		internal UDTCollectionInst(UDTCollectionType collType)
			: base(collType)
		{
		}

		public override void ReleaseResource()
		{
			// Elements are released only when the type reports it may hold resources; the length
			// is zeroed in every case.
			if (m_udtType.MightHasResource && m_elements != null)
			{
				for (int i = 0; i < m_elements.Length; i++)
				{
					if (m_elements[i] != null)
					{
						m_elements[i].ReleaseResource();
						m_elements[i] = null;
					}
				}
				m_elements = null;
			}
			m_len = 0L;
		}

		internal void SetElements(OracleConnection conn, Array elements, OracleUdtStatus[] elementStatusArray)
		{
			UDTCollectionType uDTCollectionType = (UDTCollectionType)m_udtType;
			m_elements = uDTCollectionType.PopulateElements(conn, elements, elementStatusArray);
			// m_len mirrors the populated array length, and SetState ORs Element into whatever
			// state is already set.
			m_len = m_elements.Length;
			SetState(UDTState.Element);
		}

		internal void SetCollection(OracleConnection conn, object value, object udtStatusArray)
		{
			UDTCollectionType uDTCollectionType = (UDTCollectionType)m_udtType;
			// The null check comes first, so a null value only marks the instance Null and never
			// reaches the element builders.
			if (uDTCollectionType.IsNullCustomValue(conn, 0, value))
			{
				SetState(UDTState.Null);
				return;
			}
			if (value is IOracleCustomType)
			{
				// Only the exact registered custom class is accepted; a subclass or any other
				// custom type throws error 50071.
				if (value.GetType() == uDTCollectionType.GetCustomType(conn))
				{
					SetState(UDTState.Element);
					((IOracleCustomType)value).FromCustomObject(conn, this);
					return;
				}
				throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(50071, "'" + uDTCollectionType.FullTypeName + "'"));
			}
			if (value is Array)
			{
				SetElements(conn, (Array)value, (OracleUdtStatus[])udtStatusArray);
				return;
			}
			throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(50073, "'" + value.GetType().FullName + "'", "'" + uDTCollectionType.FullTypeName + "'"));
		}
	}
}
