using System;
using System.Diagnostics;
using System.Text;
using System.Resources;
using System.Globalization;
using Microsoft.Win32;

using Microsoft.VisualStudio.Data;// for IVsDataPersistenceResolver
using Microsoft.VisualStudio.Shell.Interop;//for VSRegisterServices.GetVSShellInfo
using Microsoft.VisualStudio.Data.Services;//for IVsDataProviderManager3
using Microsoft.VisualStudio.Data.Framework;//for IVsDataObject
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Core;// SSIS
using Microsoft.Data.ConnectionUI;
using ORCL = Oracle.Management;

// This namespace contains the code that satisfies the 
// software service requests for the SVC group.

namespace Oracle.VsDevTools
{
	/// <summary>Provides the low-level checkpoint services for an
	/// assert-based debugging system.</summary>
	public class OracleSVCDbg
	{
		/// <summary>Clients may call directly if they wish.</summary>
		public static void Init()
		{

		}

		/// <summary>Clients should use to support assert-checking 
		/// when debugging their modules. (Call once per source
		/// location.)</summary>
		public static void Assert(bool condition)
		{

		}

		/// <summary>Clients may call directly if they wish.</summary>
		public static void Assert(bool condition, 
										string text, 
										params object[] args)
		{

		}


		/// <summary>
		/// To be called when done with this facility.
		/// </summary>
		public static void Dispose()
		{

		}

		public static void ThrowIf(bool condition)
		{
			ThrowIf(condition, OracleIntExType.GenericErr);
		}

		public static void ThrowIf(bool condition, OracleIntExType exType)
		{
			// This is the only member that acts: when the condition is true it throws OracleIntEx.
			// The trace and break calls have empty bodies.
			if (condition)
			{
				OracleSVCDbg.WriteLineIf(true, "ThrowIf failed.");
				OracleSVCDbg.WriteStackTrace();
				OracleSVCDbg.Break();
				throw new OracleIntEx(exType);
			}
		}


		/// <summary>Clients may call directly if they wish.</summary>
		public static void Break()
		{

		}

		/// <summary>Entry hook for client functions.</summary>
		public static void EnterFxn()
		{

		}

		/// <summary>Exit hook for client functions, corresponding
		/// with having called EnterFxn.</summary>
		public static void ExitFxn()
		{

		}

		public static void Indent()
		{

		}

		public static void Unindent()
		{

		}

		public static void WriteLineIf(bool condition, 
									string s, 
									params object[] args)
		{

		}

		public static void WriteLine()
		{
		}

		public static void WriteLine(string s, params object[] args)
		{
		}

		public static void WriteLine(Exception ex)
		{

		}

		public static void WriteLine(object o)
		{

		}

		public static void WriteLineIf(bool condition, Exception ex)
		{

		}

		public static void OnException(Exception ex)
		{

		}

		private static void WriteStackTrace(StackTrace stackTrace)
		{

		}

		public static void WriteStackTrace()
		{

		}
	}
}

namespace Oracle.VsDevTools.DDEX
{
	#region OracleResourceManager

	/// <summary>Manages resources that originate from this UIL module.
	/// </summary>
	internal class OracleProviderResourceManager
	{
		//must add assembly that contains both resx files and Localization.cs as resources to the project
		//unique, fully-qualified name, of the assembly being created:
		private const string  s_vBaseResourceName = "Oracle.VsDevTools.OraVsObjStr"; 

		private System.Resources.ResourceManager m_vResourceManager;
		private System.Globalization.CultureInfo m_vCultureInfo;

		private static OracleProviderResourceManager s_vProviderResourceManager;

		public static OracleProviderResourceManager ProviderResourceManager
		{
			get
			{
				// The instance is created lazily with no locking, so it is meant for
				// single-threaded use.
				if (s_vProviderResourceManager == null)
				{
					s_vProviderResourceManager = new OracleProviderResourceManager();
				}
				return s_vProviderResourceManager;
			}
		}

		private OracleProviderResourceManager()
		{
			m_vResourceManager = new System.Resources.ResourceManager(s_vBaseResourceName, 
				typeof(OracleProviderResourceManager).Assembly);
			//GetService method in the delegate class of Microsoft.VisualStudio.Shell package is internal!
			//GetService internally calls QueryService with typeof(SUIHostLocale) referenced.
			Microsoft.VisualStudio.Shell.Interop.IUIHostLocale2 uiHostLocale2 	= OracleProviderUtilities.VSGPkg.ServiceProvider.GetIUIHostLocale2();
			uint lcid;
			int hr = uiHostLocale2.GetUILocale(out lcid);
			// A failed HRESULT throws here, so the first access to ProviderResourceManager fails
			// as well.
			OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
			m_vCultureInfo = new System.Globalization.CultureInfo(unchecked((int)lcid));
		}
		public string GetResourceString(string name)
		{
			string str = null;
			try
			{
				str = m_vResourceManager.GetString(name, m_vCultureInfo);
			}
			finally
			{
				// When the lookup finds nothing or throws, the key itself is returned. The caller
				// then gets the key as text and never null, but the exception still propagates.
				if(str == null) str = name; 
			}
			return str;
		}
	}

	/// <summary>Provides constructor for PropertyPage component.</summary>
	internal sealed class OracleCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		public OracleCategoryAttribute()
		{
		}

		public OracleCategoryAttribute(string category) : base(category)
		{
		}
	    
		protected override string GetLocalizedString(string resourceName) 
		{
			string localizedString = OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
			// GetResourceString never returns null, so in practice the base lookup is never
			// reached.
			if (localizedString != null)
				return localizedString;
			else 
				return base.GetLocalizedString(resourceName);
		}

	}

	/// <summary>A localized variation of the DisplayNameAttribute</summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Method | 
							AttributeTargets.Property | AttributeTargets.Field | 
							AttributeTargets.Event )]
	internal sealed class OracleDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
	{
		private bool m_vIsLocalized = false;
		
		public override string DisplayName
		{
			get{
				// The value is localized on the first read only. It is cached by overwriting
				// DisplayNameValue, so a key with no resource shows as the raw key.
				if (!m_vIsLocalized)
				{
					//call the resourceManager to get the resource string in Display Attribute
					string localizedString = GetLocalizedString(DisplayNameValue);
					//set is localized true
					if(localizedString != null)
						DisplayNameValue = localizedString;
					m_vIsLocalized = true;
				}
				return DisplayNameValue;
			}
	    }

		public OracleDisplayNameAttribute()
		{
		}

		public OracleDisplayNameAttribute(string displayName) : base(displayName)
		{
		}
		
		private static string GetLocalizedString(string resourceName)
		{
			return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
		}
	}


	[AttributeUsage(AttributeTargets.All)]
	internal sealed class OracleDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		private bool m_vIsLocalized = false;
		
		public override string Description
		{
			get{
				// Same one-time localization as OracleDisplayNameAttribute: the key in
				// DescriptionValue is replaced by the looked-up text.
				if (!m_vIsLocalized)
				{
					//call the resourceManager to get the resource string in Display Attribute
					string localizedString = GetLocalizedString(DescriptionValue);
					//set is localized true
					if(localizedString != null)
						DescriptionValue = localizedString;
					m_vIsLocalized = true;
				}
				return DescriptionValue;
			}
		}

		public OracleDescriptionAttribute()
		{
		}

		public OracleDescriptionAttribute(string description) : base(description)
		{
		}

		private static string GetLocalizedString(string resourceName)
		{
			return OracleProviderResourceManager.ProviderResourceManager.GetResourceString(resourceName);
		}
	}
	#endregion
}
