/*
 * Describes a displayable property whose setters raise Changed only when a value actually differs.
 * BeginUpdate and EndUpdate keep a nesting count, so a change waits for the outermost EndUpdate
 * before the event fires. Resource ids passed as the value are turned into their strings, both at
 * construction and in the Value setter. VSGProperty wraps this instance.
 */
using System;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// A displayable property with name, value, description and category that raises Changed when modified.
	/// </summary>
	public sealed class OracleUILProperty
	{
		// Variables.
		private string m_displayName;
		private object m_value;
		private bool m_visible;
		private string m_description;
		private string m_category;

		// Internal variables for event handling.
		private int m_beginUpdates;
		private bool m_changed;

		public readonly OracleVSGProperty VSGProperty;

		// Public Events.
		public event EventHandler Changed;

		public OracleUILProperty(OracleRESStr displayNameRes, object value, OracleRESStr descriptionRes, OracleRESStr categoryRes)
			: this(displayNameRes, value, descriptionRes, categoryRes, true)
		{

		}

		public OracleUILProperty(OracleRESStr displayNameRes, object value, OracleRESStr descriptionRes, OracleRESStr categoryRes, bool visible)
			: this(OracleSVCRes.GetString(displayNameRes), value, OracleSVCRes.GetString(descriptionRes), OracleSVCRes.GetString(categoryRes), visible)
		{

		}

		public OracleUILProperty(string displayName, object value, string description, string category, bool visible)
		{
			m_displayName = displayName;

			m_description = description;

			if (value is OracleRESStr)
			{
				value = OracleSVCRes.GetString((OracleRESStr)value);
			}

			m_value = value;
			m_visible = visible;
			m_category = category;

			// VSGProperty is created after all fields are set, so it wraps a fully initialised
			// instance.
			VSGProperty = new OracleVSGProperty(this);
		}

		/// <summary>
		/// Gets/sets the display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return m_displayName;
			}

			set
			{
				if (m_displayName != value)
				{
					m_displayName = value;
					OnChange();
				}
			}
		}

		public void SetDisplayName(string value)
		{
			DisplayName = value;
		}

		public void SetDisplayName(OracleRESStr value)
		{
			DisplayName = OracleSVCRes.GetString(value);
		}

		/// <summary>
		/// Gets/sets the value
		/// </summary>
		public object Value
		{
			get
			{
				return m_value;
			}

			set
			{
				// The resource id is resolved before the comparison, so the stored value and the
				// comparison both use the resulting string.
				if (value is OracleRESStr)
				{
					value = OracleSVCRes.GetString((OracleRESStr)value);
				}

				// On object, != compares references, so a boxed int 5 set twice counts as a
				// change, because each box is a distinct object.
				if (m_value != value)
				{
					m_value = value;
					OnChange();
				}
			}
		}

		/// <summary>
		/// Gets/sets the visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return m_visible;
			}

			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					OnChange();
				}
			}
		}

		/// <summary>
		/// Gets/sets the description.
		/// </summary>
		public string Description
		{
			get
			{
				return m_description;
			}

			set
			{
				if (m_description != value)
				{
					m_description = value;
					OnChange();
				}
			}
		}

		public void SetDescription(string value)
		{
			Description = value;
		}

		public void SetDescription(OracleRESStr value)
		{
			Description = OracleSVCRes.GetString(value);
		}

		/// <summary>
		/// Gets/sets the category.
		/// </summary>
		public string Category
		{
			get
			{
				return m_category;
			}

			set
			{
				if (m_category != value)
				{
					m_category = value;
					OnChange();
				}
			}
		}

		private void OnChange()
		{
			// Outside any update, the count goes 0 to 1 to 0 and Changed fires at once. Inside an
			// outer BeginUpdate, it goes 1 to 2 to 1 and waits for the outer EndUpdate.
			BeginUpdate();
			m_changed = true;
			EndUpdate();
		}

		public void BeginUpdate()
		{
			m_beginUpdates++;
		}

		public void EndUpdate()
		{
			m_beginUpdates--;

			if (m_beginUpdates == 0)
			{
				if (m_changed)
				{
					// Changed is null when no handler is attached, so it is not invoked then.
					if (Changed != null)
					{
						Changed(this, new EventArgs());
					}
				}
			}
		}
	}
}
