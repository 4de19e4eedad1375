/*
 * Fills in a project template's Oracle tokens. RunStarted reads the target framework version from
 * the template replacements and asks UseReference whether a matching .NET Framework registry entry
 * has a MELTALIN.NET assembly folder. It then supplies either the C# using lines, the VB Imports
 * lines and a project Reference element, or empty strings for all three. The other wizard
 * callbacks do nothing, and every project item is added.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Microsoft.VisualStudio.TemplateWizard;

namespace Oracle.VsDevTools
{
	#region OracleVSGOraProjTemplWiz

	public class OracleVSGOraProjTemplWiz : IWizard
	{
		// This method is called before opening any item that 
		// has the OpenInEditor attribute.
		public void BeforeOpeningFile(EnvDTE.ProjectItem projectItem)
		{
		}
		public void ProjectFinishedGenerating(EnvDTE.Project project)
		{
		}
		public void ProjectItemFinishedGenerating(EnvDTE.ProjectItem projectItem)
		{
		}
		
		public void RunFinished()
		{
		}
		
		public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
		{
			string targetframeworkversion = null;
			if (replacementsDictionary.ContainsKey("$targetframeworkversion$"))
			{
				targetframeworkversion = replacementsDictionary["$targetframeworkversion$"];
			}
			
			// When the template gives no version, or a blank one, UseReference treats it as major
			// version 2.
			bool isUse = UseReference(targetframeworkversion);
			
			string OraUsing = "";
			string OraImport = "";
			string OraConnectRef = "";
			if (isUse)
			{
				OraUsing = "using Oracle.DataAccess.Client;\r\nusing Oracle.DataAccess.Types;\r\n";
				OraImport = "Imports Oracle.DataAccess.Client\r\nImports Oracle.DataAccess.Types\r\n\r\n";
				OraConnectRef = "<Reference Include=\"Oracle.DataAccess\"><SpecificVersion>False</SpecificVersion><Private>False</Private></Reference>";
			}
			
			// All three tokens are added whatever the result, so the template always finds them,
			// empty when no reference is wanted; Add throws if the dictionary already holds one of
			// these keys.
			replacementsDictionary.Add("$OracleUsingStatements$", OraUsing);
			replacementsDictionary.Add("$OracleImportsStatements$", OraImport);
			replacementsDictionary.Add("$OracleReference$", OraConnectRef);
		}
		public bool ShouldAddProjectItem(string filePath)
		{
			return true;
		}

		private bool UseReference(string targetframeworkversion)
		{
			// The default major version is used when none is given. For example, "4.0" parses to 4
			// and selects v4.* keys, while "3.5" parses to 3 and selects v2.* keys.
			int targetOraframeworkversion = 2;
			if (targetframeworkversion != null && 0 < targetframeworkversion.Trim().Length)
			{
				string[] targetframeworkvers = targetframeworkversion.Trim().Split('.');
				if (targetframeworkvers != null && 0 < targetframeworkvers.Length)
				{
					try
					{
						targetOraframeworkversion = int.Parse(targetframeworkvers[0]);
					}
					catch
					{
						// A non-numeric major part, such as "vX.0", means no reference is added.
						return false;
					}
				} else {
					return false;
				}
			}

			try
			{
				string netXKeyName = "SOFTWARE\\Microsoft\\.NETFramework";
				RegistryKey netXKey = Registry.LocalMachine.OpenSubKey(netXKeyName);
				if (netXKey != null)
				{
					string[] vNameSubKeyNames = netXKey.GetSubKeyNames();
					netXKey.Close();
					if (vNameSubKeyNames != null)
					{
						foreach (string vNameSubKeyName in vNameSubKeyNames)
						{
							// The first matching framework key whose MELTALIN.NET folder has a default
							// value wins; registry errors fall through to false.
							if ((4 <= targetOraframeworkversion && vNameSubKeyName.Trim().StartsWith("v4.")) ||
							    (4 > targetOraframeworkversion && vNameSubKeyName.Trim().StartsWith("v2.")))
							{
								string vNameSubSubKeyName = netXKeyName + "\\" + vNameSubKeyName + "\\AssemblyFoldersEx\\MELTALIN.NET";
								RegistryKey vNameSubSubKey = Registry.LocalMachine.OpenSubKey(vNameSubSubKeyName);
								if (vNameSubSubKey != null)
								{
									// Only the presence of the key's default value matters; its
									// content is not used.
									string v_vNameSubSubKeyName = (string)vNameSubSubKey.GetValue(null);
									vNameSubSubKey.Close();
									if (v_vNameSubSubKeyName != null)
									{
										return true;
									}
								}
							}
						}
					}
				}
			}
			catch (System.Exception) 
			{
			}

			return false;
		}
		
	}

	#endregion
}
