using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
	// This file contains the implementation for the "custom" attributes of
	// the Oracle provder. They are custom in that ComponentModel's attributes
	// won't use the resource of the provider when reflecting an object for
	// its information.

	// This class gets the appropriate culture string from the base resource DLL

	/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target019/*'/>
	internal class OracleProviderResourceManager 
	{
        //
        // This cannot have any slash or dungbars or such so use this
        // syntax. The resource xml file is in the base Oracle.VsDevTools directory.
        //
        private const string s_vBaseResourceName = "Oracle.VsDevTools.OraVsObjStr";

		#region --- private members ---

		// Our resource manager and the user's UI culture - calculated once
		// at the beginning
		private ResourceManager m_vResourceManager;
		/// <summary>
		/// Fixed when the single instance is built. Later changes to the shell's UI locale are not
		/// picked up.
		/// </summary>
		private System.Globalization.CultureInfo m_vCultureInfo;           		

		/// <summary>
		/// Created on the first read of ProviderResourceManager and reused afterwards.
		/// </summary>
		private static OracleProviderResourceManager s_vProviderResourceManager;

		#endregion --- end of private members ---

		#region --- static methods ---

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target020/*'/>
		public static OracleProviderResourceManager ProviderResourceManager
		{
			get 
			{
				if (s_vProviderResourceManager == null)
				{
					s_vProviderResourceManager = new OracleProviderResourceManager();
				}
				return s_vProviderResourceManager;
			}
		}

		#endregion --- end of static methods ---
		#region --- public methods ---
		private OracleProviderResourceManager()
		{
			// Strings are looked up under this base name in this assembly's resources.
			m_vResourceManager = new ResourceManager(OracleProviderResourceManager.s_vBaseResourceName, typeof(OracleProviderResourceManager).Assembly);

			// Get the UI culture of the Visual Studio shell.
			Microsoft.VisualStudio.Shell.Interop.IUIHostLocale2 uiHostLocale = OracleProviderUtilities.VSGPkg.ServiceProvider.GetIUIHostLocale2();
			uint locale;
			// GetUILocale returns a Windows LCID. A failing HRESULT throws OracleIntEx, the
			// instance is not stored, and the next access tries again.
			int hr = uiHostLocale.GetUILocale(out locale);
			OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

			// The LCID becomes a culture, for example 1033 gives en-US.
			m_vCultureInfo = new System.Globalization.CultureInfo((int)locale);

		}

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target022/*'/>
		public string GetResourceString(string name)
		{
			string localizedString = null;

			try
			{
				localizedString = m_vResourceManager.GetString(name, m_vCultureInfo);
			}
			finally
			{
				// A missing resource falls back to the key itself, so a non-null name never gives
				// back null. An exception from GetString still propagates after this block.
				if (localizedString == null)
				{
					localizedString = name;
				}
			}

			return localizedString;
		}		
		#endregion --- end of public methods ---
	} // OracleProviderResourceManager
	
	/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target013/*'/>
	internal sealed class OracleCategoryAttribute : CategoryAttribute
	{	
		#region --- public methods ---
		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target014/*'/>
		public OracleCategoryAttribute() : base()
		{
		}

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target015/*'/>
		public OracleCategoryAttribute(string category) : base(category)
		{
		}

		// Overrides to return localized simple strings

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target016/*'/>
		protected override string GetLocalizedString(string resourceName)
		{
			// CategoryAttribute calls this when its category is first read, so categories come
			// from this provider's resources.
			string localizedString = OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
			if (localizedString != null)
				return localizedString;
			else
				return base.GetLocalizedString(resourceName);
		}
		#endregion	// end
	}

	// Use this cutom display name attribute instead of System.ComponentModel.Displayname attribute.
	// This attribute is derived from DisplayNameAttribute and gets its display name from the resource DLL.

	/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target017/*'/>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
	internal sealed class OracleDisplayNameAttribute : DisplayNameAttribute
	{
		private bool m_vIsLocalized;

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target018/*'/>
		public OracleDisplayNameAttribute() : base()
		{
		}

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target079/*'/>
		public OracleDisplayNameAttribute(string displayName) : base(displayName)
		{
		}

		// We have to do the custom attribute retrieval for this

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target080/*'/>
		public override string DisplayName
		{
			get
			{
				// Localized once, on the first read. The lookup result replaces the stored value,
				// so a resource key given to the constructor is read back as its localized text.
				if (!m_vIsLocalized)
				{
					// An unknown key comes back unchanged, so the display name stays as given.
					string localizedString = GetLocalizedString(base.DisplayNameValue);
					if (localizedString != null)
						base.DisplayNameValue = localizedString;
					m_vIsLocalized = true;			
				}
				return base.DisplayNameValue;
			}
		}

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target081/*'/>
		private static string GetLocalizedString(string resourceName)
		{
			return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
		}	// GetLocalizedString()
	
	} // OracleDisplayNameAttribute()


	// Use this cutom display name attribute instead of System.ComponentModel.Description attribute.
	// This attribute is derived from DescriptionAttribute and gets its display name from the resource DLL.

	/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target019/*'/>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class OracleDescriptionAttribute : DescriptionAttribute
	{
		private bool m_vIsLocalized;

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target020/*'/>
		public OracleDescriptionAttribute() : base()
		{
		}

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target050/*'/>
		public OracleDescriptionAttribute(string description) : base(description)
		{
		}

		// Overrides to get localized description 

		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target080/*'/>
		public override string Description
		{
			get 
			{
				// Same one-time lookup as the display name. The stored key is replaced by its
				// localized text on the first read.
				if (!m_vIsLocalized)
				{
					string localizedString = GetLocalizedString(base.DescriptionValue);
					if (localizedString != null)
						base.DescriptionValue = localizedString;
					m_vIsLocalized = true;			
				}
				return base.DescriptionValue;
			}
		}
	
		/// <include file='../../Common/Doc/CLRFxDoc1.CommentsTutorial_targetDoc.xml' path='docs/target081/*'/>
		private static string GetLocalizedString(string resourceName)
		{
			return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
		} // getLocalizedString()	
	
	} // OracleDescriptionAttribute()
} // Oracle.VsDevTools.DDEX
