using System;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Represents the physical attributes clause of a create or alter SQL
	/// for a schema object.
	/// </summary>
	public class PhysicalAttributesClause
	{
		// Initial extent of the tablespace, in memory units
		private OracleDecimal m_initialExtent;

		// Unit of m_initialExtent
		private MemoryUnit m_initialExtentUnit = MemoryUnit.Bytes;

		// Next extent size of the tablespace, in memory units
		private OracleDecimal m_nextExtent;

		// Unit of m_nextExtent
		private MemoryUnit m_nextExtentUnit = MemoryUnit.Bytes;

		// Minimum number of extents of the tablespace
		private OracleDecimal m_minExtents;

		// Maximum number of extents of the tablespace
		private OracleDecimal m_maxExtents;

		// Has the table space been specified NoLimit for maximum extents?
		private bool m_unlimitedMaxExtents;

		// Percent increase for extent allocation
		private OracleDecimal m_percentIncrease;
		
		// Specifies whether the Logging feature is turned on or not.
		private bool m_logging;

		#region Constructor
		internal PhysicalAttributesClause()
		{
			// Every numeric attribute starts at -1 rather than zero. Code reading these fields has
			// to allow for -1.
			m_initialExtent = new OracleDecimal(-1);
			m_nextExtent = new OracleDecimal(-1);
			m_minExtents = new OracleDecimal(-1);
			m_maxExtents = new OracleDecimal(-1);
			m_percentIncrease = new OracleDecimal(-1);
		}
		#endregion

		#region Properties

		// Gets or sets the initial extent size of the tablespace, 
		// in memory units.
		public OracleDecimal InitialExtent
		{
			get {	return m_initialExtent;		}
			set 
			{
				// All setters follow this pattern: the delegate fires only on a real change, and
				// before the assignment, so a listener still sees the old value stored. With no
				// delegate registered, the change is stored silently.
				if(m_initialExtent != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_initialExtent = value;
				}
			}
		}
        
		// Gets or sets the unit of inital extent specified by
		// the InitialExtent property.
		public MemoryUnit InitialExtentUnit
		{
			get {	return m_initialExtentUnit;		}
			set 
			{
				if(m_initialExtentUnit != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_initialExtentUnit = value;
				}
			}
		}

		// Gets or sets the next extent size of the tablespace,
		// in memory units.
		public OracleDecimal NextExtent
		{
			get {	return m_nextExtent;		}
			set 
			{
				if(m_nextExtent != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_nextExtent = value;
				}
			}
		}

		// Gets or sets the unit of next extent specified by
		// the NextExtent property.
		public MemoryUnit NextExtentUnit
		{
			get {	return m_nextExtentUnit;		}
			set 
			{
				if(m_nextExtentUnit != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_nextExtentUnit = value;
				}
			}
		}
        
		// Gets or sets the minimum number of extents of the tablespace.
		public OracleDecimal MinimumExtents
		{
			get {	return m_minExtents;		}
			set 
			{
				if(m_minExtents != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_minExtents = value;
				}
			}
		}

		// Gets or sets the maximum number of extents of the tablespace.
		public OracleDecimal MaximumExtents
		{
			get {	return m_maxExtents;		}
			set 
			{
				if(m_maxExtents != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_maxExtents = value;
				}
			}
		}
        
		// Specifies whether MaximumExtents is unbounded
		public bool UnlimitedMaximumExtents
		{
			get {	return m_unlimitedMaxExtents;		}
			set 
			{
				if(m_unlimitedMaxExtents != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_unlimitedMaxExtents = value;
				}
			}
		}

		// Gets or sets the percent increase for extent allocation
		public OracleDecimal PercentIncrease
		{
			get {	return m_percentIncrease;		}
			set 
			{
				if(m_percentIncrease != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_percentIncrease = value;
				}
			}
		}
		
		// Gets or sets a value specifying whether the Logging feature is turned
		// on or not.
		public bool Logging
		{
			get {	return m_logging;		}
			set
			{
				if(m_logging != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_logging = value;
				}
			}
		}
		#endregion

		#region Private data members
		/// <summary>
		/// Starts true, while m_logging starts false.
		/// </summary>
		bool m_defaultLogging = true;
		
		// Delegate to be invoked when this object changes
		private ObjectAltered m_objAltDelegate;
		#endregion

		// Gets or sets a value indicating if a create or alter statement should be
		// generated with a default value of Logging. This property has been
		// added for internal purposes only and to be used only be the code generation
		// mechanism. If it is set to true, then the Logging property has no effect.
		public bool DefaultLogging
		{
			get{	return m_defaultLogging;	}
			set
			{
				if(m_defaultLogging != value)
				{
					if(null != m_objAltDelegate)
						m_objAltDelegate();
					m_defaultLogging = value;
				}
			}
		}

		/// <summary>
		/// Copies values only. The delegate registration is not copied and is not invoked, so the
		/// target keeps its own listener and no alteration is signalled.
		/// </summary>
		internal void Copy(PhysicalAttributesClause src)
		{
			m_initialExtent = src.m_initialExtent;
			m_initialExtentUnit = src.m_initialExtentUnit;
			m_nextExtent = src.m_nextExtent;
			m_nextExtentUnit = src.m_nextExtentUnit;
			m_minExtents = src.m_minExtents;
			m_maxExtents = src.m_maxExtents;
			m_unlimitedMaxExtents = src.m_unlimitedMaxExtents;
			m_percentIncrease = src.m_percentIncrease;
			m_logging = src.m_logging;
			m_defaultLogging = src.m_defaultLogging;
		}

		// Method used to register a delegate with PhysicalAttributesClause
		// object which will get invoked whenver any of the property
		// of PhysicalAttributesClause object is modified
		internal void RegisterDelegate(ObjectAltered objAltDelegate)
		{
			// Only one delegate is held; registering replaces the previous one.
			m_objAltDelegate = objAltDelegate;
		}
		internal void UnRegisterDelegate()
		{
			m_objAltDelegate = null;
		}
	}
}
