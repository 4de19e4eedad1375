/*
 * Generates SQL scripts from a schema-compare generator on a BackgroundWorker thread, adds each
 * script as a .sql file to a database project hierarchy, and then writes a deploy script that
 * references them in generation order. GenerateScriptUsingSCThreadProc collects the scripts,
 * GetFileAndFolderNames groups them by folder with a running index, GetActualSqlFolder resolves
 * each folder to a project node, and GetUniqueFileName with GetFileNameWithPath builds file paths
 * that do not collide. Within one run, dictFolders caches each requested folder name against the
 * node it resolved to and is passed to every lookup. Progress reaches the caller through
 * ReportProgress with an object[] holding a BackgroundWorkerMessage and a text. The DoWork result
 * is a nested dictionary of objects whose files could not be added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
	using dictSqlOrder = Dictionary<string, Dictionary<string, List<string>>>;
	using KeyValue = KeyValuePair<string, object>;

	internal static class BridetixSCAddToDBProjThreadUtils
	{
		/// <summary>
		/// Sent as the first element of the ReportProgress user state. The second element is the
		/// relative file path for AddingFile and an empty string otherwise.
		/// </summary>
		internal enum BackgroundWorkerMessage
		{
			Initializing,
			StartAddingFiles,
			AddingFile,
			StartCancelling,
			Cancelling
		}

		/// <summary>
		/// Maps a requested folder name to a hierarchy node and caches the answer in dictFolders,
		/// so a repeated request skips the disk and hierarchy lookups. The fallback order is the
		/// folder itself, then "Scripts", then the project root under the empty-string key. The
		/// returned Key is the folder name callers must use for paths, which can differ from
		/// strFolder.
		/// </summary>
		internal static KeyValuePair<string, HierarchyNode> GetActualSqlFolder(OracleVsDBProjHierarchy dbProjHierarchy
		, Dictionary<string, KeyValuePair<string, HierarchyNode>> dictFolders, string strProjFilePath, string strFolder)
		{
			// Stays (null, null) when every fallback fails. Callers test Value for null and skip
			// such folders.
			KeyValuePair<string, HierarchyNode> kvpFinalFolder = new KeyValuePair<string, HierarchyNode>(null, null);

			if (dictFolders.ContainsKey(strFolder))
			{
				kvpFinalFolder = dictFolders[strFolder];
			}
			else
			{
				HierarchyNode hnActualFolderNode = null;
				uint nItemId;
				// strProjFilePath is joined without a separator, so it must end with one. For
				// example, "C:\P\" + "Tables" gives "C:\P\Tables".
				string strFolderPath = strProjFilePath + strFolder;

				// The folder has to exist both on disk and as a node that ParseCanonicalName finds
				// in the hierarchy.
				if (Directory.Exists(strFolderPath)
				&& dbProjHierarchy.ParseCanonicalName(strFolderPath, out nItemId) == VSConstants.S_OK)
				{
					hnActualFolderNode = dbProjHierarchy.NodeFromItemId(nItemId);
				}

				if (hnActualFolderNode != null)
				{
					kvpFinalFolder = new KeyValuePair<string, HierarchyNode>(strFolder, hnActualFolderNode);
					dictFolders.Add(strFolder, kvpFinalFolder);
				}
				else if (dictFolders.ContainsKey("Scripts"))
				{
					kvpFinalFolder = dictFolders["Scripts"];
					// The requested name is cached against the Scripts entry, so later requests
					// for it also return "Scripts" as the actual folder.
					dictFolders.Add(strFolder, kvpFinalFolder);
				}
				else
				{
					strFolderPath = strProjFilePath + "Scripts";

					if (Directory.Exists(strFolderPath)
					&& dbProjHierarchy.ParseCanonicalName(strFolderPath, out nItemId) == VSConstants.S_OK)
					{
						hnActualFolderNode = dbProjHierarchy.NodeFromItemId(nItemId);
					}

					if (hnActualFolderNode != null)
					{
						kvpFinalFolder = new KeyValuePair<string, HierarchyNode>("Scripts", hnActualFolderNode);
						// Both keys are cached: "Scripts" serves later fallbacks, and strFolder
						// serves repeats of this request.
						dictFolders.Add("Scripts", kvpFinalFolder);
						dictFolders.Add(strFolder, kvpFinalFolder);
					}
					else if (dictFolders.ContainsKey(string.Empty))
					{
						kvpFinalFolder = dictFolders[string.Empty];
						dictFolders.Add(strFolder, kvpFinalFolder);
					}
					else if (Directory.Exists(strProjFilePath))
					{
						// This is the last resort and is tried only when the project directory
						// exists. The empty-string key makes GetFileNameWithPath treat files as
						// sitting at the root.
						hnActualFolderNode = dbProjHierarchy.NodeFromItemId((uint)VSConstants.VSITEMID.Root);
	 
						if (hnActualFolderNode != null)
						{
							kvpFinalFolder = new KeyValuePair<string, HierarchyNode>(string.Empty, hnActualFolderNode);
							dictFolders.Add(strFolder, kvpFinalFolder);
							dictFolders.Add(string.Empty, kvpFinalFolder);
						}
					}
				}
			}

			return kvpFinalFolder;
		}

		/// <summary>
		/// Returns a file name with ".sql" but without its folder. The name must clash neither with
		/// a lowercased full URL in lstExistingFiles nor with a file on disk. Suffixes are always
		/// built from the original name. For example, if "EMP.sql" is taken, "EMP_1.sql" is tried
		/// next, then "EMP_2.sql".
		/// </summary>
		internal static string GetUniqueFileName(SortedList lstExistingFiles, string strProjFilePath, string strFolderName, string strFileName)
		{
			string baseFilePath;

			if (string.IsNullOrWhiteSpace(strFolderName))
			{
				baseFilePath = strProjFilePath;
			}
			else
			{
				baseFilePath = string.Format("{0}{1}\\", strProjFilePath, strFolderName);
			}

			string modFileName = strFileName;
			string finalFileName;
			int index = 0;

			while (true)
			{
				finalFileName = string.Format("{0}{1}.sql", baseFilePath, modFileName);

				// The candidate is lowercased because the keys were stored lowercased. File.Exists
				// also catches files that are on disk but not in the project.
				if (!lstExistingFiles.ContainsKey(finalFileName.ToLower()) && !File.Exists(finalFileName))
				{
					break;
				}
				modFileName = string.Format("{0}_{1}", strFileName, ++index);
			}
			return string.Format("{0}.sql", modFileName);
		}

		/// <summary>
		/// Builds the full path and the project-relative path. A blank folder means the root. For
		/// example, "C:\P\", "Tables" and "EMP.sql" give "C:\P\Tables\EMP.sql" and
		/// "Tables\EMP.sql".
		/// </summary>
		internal static void GetFileNameWithPath(string strProjFilePath, string strFolderName, string strFileName
		, out string strFileWithFullPath, out string strFileWithRelPath)
		{
			if (string.IsNullOrWhiteSpace(strFolderName))
			{
				strFileWithFullPath = string.Format("{0}{1}", strProjFilePath, strFileName);
				strFileWithRelPath = strFileName;
			}
			else
			{
				strFileWithFullPath = string.Format("{0}{1}\\{2}", strProjFilePath, strFolderName, strFileName);
				strFileWithRelPath = string.Format("{0}\\{1}", strFolderName, strFileName);
			}
		}

		/// <summary>
		/// Reports StartCancelling with the share of files added so far. For example, 3 of 12 files
		/// gives 25.
		/// </summary>
		internal static void RemoveAddedNodesOnCancel(BackgroundWorker bgWorker, Dictionary<HierarchyNode, List<HierarchyNode>> dictNodesAdded, int totalFilesToAdd, int filesAdded)
		{
			bgWorker.ReportProgress((filesAdded * 100 / totalFilesToAdd), new object[] { BackgroundWorkerMessage.StartCancelling, string.Empty });
		}

		/// <summary>
		/// DoWork handler. e.Argument is an object[] of {BackgroundWorker, project hierarchy,
		/// script generator, project path ending in a separator, result builder, error builder,
		/// specific folder name}. A non-empty folder name sends every file to that single folder.
		/// </summary>
		internal static void GenerateScriptUsingSCThreadProc(Object sender, DoWorkEventArgs e)
		{
			// Dictionary<string schName, Dictionary<string type, List<string>>>
			dictSqlOrder lstObjsNotAdded = new dictSqlOrder();

			// The result is set before any work, so every return path, including the early ones,
			// hands the caller the map of objects not added.
			e.Result = lstObjsNotAdded;

			BackgroundWorker bw = null;
			HierarchyNode fileNode = null;
			HierarchyNode deployNode = null;

			object[] objArgsToThread = e.Argument as object[];
			bw = objArgsToThread[0] as BackgroundWorker;
			OracleVsDBProjHierarchy dbProjHierarchy = objArgsToThread[1] as OracleVsDBProjHierarchy;
			OracleGenerateScriptUsingSC ogSqlGenerator = objArgsToThread[2] as OracleGenerateScriptUsingSC;
			string strProjFilePath = objArgsToThread[3] as string;
			StringBuilder sbResult = objArgsToThread[4] as StringBuilder;
			StringBuilder sbErrors = objArgsToThread[5] as StringBuilder;
			string strSpecificFolderName = objArgsToThread[6] as string;
			bool bCreateSubFolders = !string.IsNullOrEmpty(strSpecificFolderName); 

			int totalFilesToAdd = 0;
			int filesAdded = 0;

			Dictionary<string, int> dictSummary = new Dictionary<string, int>();
			Dictionary<HierarchyNode, List<HierarchyNode>> dictNodesAdded = new Dictionary<HierarchyNode, List<HierarchyNode>>();

			bw.ReportProgress(0, new object[] { BackgroundWorkerMessage.Initializing, string.Empty });

			List<KeyValuePair<IOracleScObject, string>> lstSqls = new List<KeyValuePair<IOracleScObject, string>>();
			List<Tuple<IOracleScriptableObject, string>> lstAllSqls = new List<Tuple<IOracleScriptableObject, string>>();
			string strErrors = string.Empty;

			// Generation errors do not stop the run; they are only collected in sbErrors.
			ogSqlGenerator.GenerateCreateOrUpdateScript(OracleScComparisonDirectionDisplay.SourceToTarget, lstSqls, ref strErrors);
			sbErrors.Append(strErrors);

			foreach (KeyValuePair<IOracleScObject, string> scObjKvp in lstSqls)
			{
				lstAllSqls.Add(new Tuple<IOracleScriptableObject, string>((IOracleScriptableObject)scObjKvp.Key, scObjKvp.Value));
			}

			// Only the create-script generator adds scripts for objects that schema compare does
			// not support. They follow the compared scripts, so their indices come after those.
			OracleGenerateCreateScriptUsingSC ogCreateSqlGenerator = ogSqlGenerator as OracleGenerateCreateScriptUsingSC;

			if (ogCreateSqlGenerator != null)
			{
				Tuple<List<Tuple<IOracleScriptableObject, string>>, string> scripts = ((OracleGenerateCreateScriptUsingSC)ogSqlGenerator).GenerateScriptForNotSCSupportedObjects();

				sbErrors.Append(scripts.Item2);
				lstAllSqls.AddRange(scripts.Item1);
			}

			// With nothing to add, the method returns without setting Cancel, and the result is an
			// empty map.
			if (dbProjHierarchy == null || lstAllSqls.Count <= 0)
			{
				return;
			}

			// If the project file cannot be edited, the run counts as cancelled before any file is
			// written.
			if (!dbProjHierarchy.ProjectMgr.QueryEditProjectFile(false))
			{
				e.Cancel = true;
				return;
			}

			// Dictionary<FolderName, List<KeyValue<Index, object[] { FileName, FileContents, ScriptableObject }>>>
			Dictionary<string, List<KeyValuePair<int, object[]>>> groupedFiles = new Dictionary<string, List<KeyValuePair<int, object[]>>>();

			// The returned count sizes the deploy-script array. Each grouped file's Key is its
			// position in generation order.
			totalFilesToAdd = GetFileAndFolderNames(lstAllSqls, ref groupedFiles, strSpecificFolderName);

			if (bw.CancellationPending)
			{
				RemoveAddedNodesOnCancel(bw, dictNodesAdded, totalFilesToAdd, filesAdded);
				e.Cancel = true;
				return;
			}

			bw.ReportProgress(0, new object[] { BackgroundWorkerMessage.StartAddingFiles, string.Empty });

			string strFileNameWithFullPath;
			string strFileNameWithRelativePath;
			string strFileName;
			// Indexed by generation order, so the deploy script lists files in that order whatever
			// their folder grouping. Slots for files that were not added stay null and are skipped
			// later.
			string[] strFileNameWithRelPathForDeployScript = new string[totalFilesToAdd];
			Dictionary<string, KeyValuePair<string, HierarchyNode>> dictFolders = new Dictionary<string, KeyValuePair<string, HierarchyNode>>();
			bool bBreakLoops = false;

			foreach (KeyValuePair<string, List<KeyValuePair<int, object[]>>> kvp in groupedFiles)
			{
				// First idnetify the exact folder name based on existing folders
				// and fallback folder names.
				string strFolderName = kvp.Key;

				// The actual folder can differ from the requested one, for example "Scripts" when
				// "Tables" is missing.
				KeyValuePair<string, HierarchyNode> actFolder = GetActualSqlFolder(dbProjHierarchy, dictFolders, strProjFilePath, strFolderName);

				if (actFolder.Value == null)
				{
					// Files whose folder cannot be resolved are skipped without being recorded in
					// lstObjsNotAdded.
					continue;
				}

				strFolderName = actFolder.Key;
				HierarchyNode folderNode = actFolder.Value;

				// Lowercased URLs of the folder's current children, used by GetUniqueFileName.
				SortedList existingFiles = new SortedList();

				for (HierarchyNode fileNodeTemp = folderNode.FirstChild; (fileNodeTemp != null); fileNodeTemp = fileNodeTemp.NextSibling)
				{
					existingFiles.Add(fileNodeTemp.Url.ToLower(), null);
				}

				List<HierarchyNode> lstNewFiles;

				// Several requested names can resolve to the same node through the fallbacks, so
				// the list is shared per node.
				if (dictNodesAdded.ContainsKey(folderNode))
				{
					lstNewFiles = dictNodesAdded[folderNode];
				}
				else
				{
					lstNewFiles = new List<HierarchyNode>();
					dictNodesAdded.Add(folderNode, lstNewFiles);
				}

				int filesAddedCount = 0;

				foreach (KeyValuePair<int, object[]> kvpFile in kvp.Value)
				{
					// After the first failed add, every remaining file in every folder is only
					// recorded as not added.
					if (bBreakLoops)
					{
						IOracleScriptableObject scObj = kvpFile.Value[2] as IOracleScriptableObject;
						AddFileToFailedList(scObj, lstObjsNotAdded);
						continue;
					}

					strFileName = kvpFile.Value[0] as string;
					string strContents = kvpFile.Value[1] as string;
					strFileName = GetUniqueFileName(existingFiles, strProjFilePath, strFolderName, strFileName);
					GetFileNameWithPath(strProjFilePath, strFolderName, strFileName, out strFileNameWithFullPath, out strFileNameWithRelativePath);

					// A failure sets bBreakLoops, which also suppresses the summary, the deploy
					// script and the node refresh at the end.
					if (!dbProjHierarchy.AddFileToHierarchy(folderNode, strFileNameWithFullPath, strFileNameWithRelativePath, strContents, out fileNode))
					{
						bBreakLoops = true;
						IOracleScriptableObject scObj = kvpFile.Value[2] as IOracleScriptableObject;
						AddFileToFailedList(scObj, lstObjsNotAdded);
						continue;
					}

					// With a specific folder, the deploy script sits beside the files, so the bare
					// name is enough. Otherwise the path is relative to the project root and is
					// later prefixed with "..\".
					strFileNameWithRelPathForDeployScript[kvpFile.Key] = (bCreateSubFolders ? strFileName : strFileNameWithRelativePath);

					lstNewFiles.Add(fileNode);
					filesAddedCount++;

					// The counter is incremented before dividing, so the 5th file of 20 reports
					// 25.
					bw.ReportProgress((++filesAdded * 100 / totalFilesToAdd), new object[] { BackgroundWorkerMessage.AddingFile, strFileNameWithRelativePath });

					// Cancellation is only checked after a file has been added, so the file in
					// progress always finishes.
					if (bw.CancellationPending)
					{
						RemoveAddedNodesOnCancel(bw, dictNodesAdded, totalFilesToAdd, filesAdded);
						e.Cancel = true;
						return;
					}
				}

				// The summary is keyed by the actual folder name, so requests that fell back to
				// the same folder add up.
				if (filesAddedCount > 0)
				{
					if (dictSummary.ContainsKey(strFolderName))
					{
						dictSummary[strFolderName] = dictSummary[strFolderName] + filesAddedCount;
					}
					else
					{
						dictSummary.Add(strFolderName, filesAddedCount);
					}
				}
			}

			if (!bBreakLoops)
			{
				HierarchyNode rootFolder = null;

				// The root node is cached only if some folder fell back to the project root.
				if (dictFolders.ContainsKey(string.Empty))
				{
					rootFolder = dictFolders[string.Empty].Value;
				}

				sbResult.Append(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjSummary)).Append("\r\n").Append("\r\n")
				.Append(DateTime.Now).Append("\r\n").Append("\r\n");

				sbResult.Append(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjSuccessful), dbProjHierarchy.Caption)).Append("\r\n").Append("\r\n");

				StringBuilder sbFileNames = new StringBuilder();

				KeyValuePair<string, HierarchyNode> actFolder;

				// The deploy script goes to the specific folder, or else to "Scripts" with the
				// same fallback to the root.
				if (bCreateSubFolders)
				{
					actFolder = GetActualSqlFolder(dbProjHierarchy, dictFolders, strProjFilePath, strSpecificFolderName);
				}
				else
				{
					actFolder = GetActualSqlFolder(dbProjHierarchy, dictFolders, strProjFilePath, "Scripts");
				}

				string strFolder = actFolder.Key;
				string strFileNameWithRelPath;
				// With the deploy script at the root, relative paths are written without a prefix.
				bool bIsRootFolder = string.IsNullOrWhiteSpace(actFolder.Key);

				for (int i = 0; i < strFileNameWithRelPathForDeployScript.Length; i++)
				{
					strFileNameWithRelPath = strFileNameWithRelPathForDeployScript[i];

					if (!string.IsNullOrWhiteSpace(strFileNameWithRelPath))
					{
						// Each entry is a new line of "@" plus a quoted path, for example
						// @"..\Tables\EMP.sql" when the deploy script is in Scripts.
						sbFileNames.Append("\r\n").Append("@").Append("\"");

						if (!bIsRootFolder)
						{
							if (bCreateSubFolders)
							{
								sbFileNames.Append(".\\");
							}
							else
							{
								sbFileNames.Append("..\\");
							}
						}
						sbFileNames.Append(strFileNameWithRelPath)
						.Append("\"");
					}
				}
				string strDeployScript = sbFileNames.ToString();
				string strRelativeFileName;

				// The text is empty when no file was added. In that case the cancelled message is
				// written instead of a deploy script.
				if (!string.IsNullOrWhiteSpace(strDeployScript))
				{
					string strComment = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjDeployScriptComment), DateTime.Now);
					strDeployScript = string.Format("{0}{1}{2}", strComment, "\r\n", strDeployScript);

					// Adds one to dictSummary for the deploy folder and sets fileNode to the
					// deploy script's node.
					strRelativeFileName = AddDeployScript(dbProjHierarchy, ref dictSummary, strProjFilePath, strDeployScript, strFolder, actFolder.Value, out fileNode);
					deployNode = actFolder.Value;

					if (!string.IsNullOrWhiteSpace(strRelativeFileName))
					{
						sbResult.Append(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjDeployScript)).Append("\r\n").Append(strRelativeFileName)
								.Append("\r\n").Append("\r\n");
					}
				}
				else
				{
					sbResult.Append(OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjCancelled)).Append("\r\n").Append("\r\n");
				}

				string strFilesAddedMessage = OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjFilesAdded);
				string[] aryFolderNames = new string[dictSummary.Keys.Count];
				dictSummary.Keys.CopyTo(aryFolderNames, 0);
				// The folder names are sorted so the summary order is stable. A blank name is
				// shown as "Root".
				Array.Sort<string>(aryFolderNames);

				foreach (string strFolderName in aryFolderNames)
				{
					sbResult.Append(string.Format(strFilesAddedMessage, dictSummary[strFolderName]
					, (string.IsNullOrWhiteSpace(strFolderName)) ? "Root" : strFolderName));

					sbResult.Append("\r\n");
				}

				if (rootFolder != null)
				{
					// This takes care of all other folders too automatically.
					rootFolder.InvalidateNode();
				}
				else
				{
					// Several keys can share one node, so the same node may be invalidated more
					// than once.
					foreach (KeyValuePair<string, KeyValuePair<string, HierarchyNode>> kvp in dictFolders)
					{
						kvp.Value.Value.InvalidateNode();
					}
				}

				// fileNode was last set by AddDeployScript, and deployNode is set only once a
				// deploy script was attempted. Together they ensure this runs only for a deploy
				// script node.
				if (fileNode != null && deployNode != null && ogSqlGenerator.OpenDeployScript)
				{
					IVsUIHierarchyWindow slnExp = UIHierarchyUtilities.GetUIHierarchyWindow(fileNode.ProjectMgr.Site
					, HierarchyNode.SolutionExplorer);

					// This is MUST!!! Otherwise child nodes just spin in project explorer.
					slnExp.ExpandItem(deployNode.ProjectMgr, deployNode.ID, EXPANDFLAGS.EXPF_ExtendSelectItem);
					// The folder is expanded first, then the deploy file is selected. The node is
					// handed to the generator through DeployFileNode.
					slnExp.ExpandItem(deployNode.ProjectMgr, fileNode.ID, EXPANDFLAGS.EXPF_ExtendSelectItem);
					((OracleGenerateScriptUsingSC)ogSqlGenerator).DeployFileNode = fileNode;
				}
			}
		}

		/// <summary>
		/// Both dictionary levels are keyed by scObj.ObjectTypeName here. The object's Name, read
		/// through IOracleScNamedEntity, is appended to the inner list.
		/// </summary>
		private static void AddFileToFailedList(IOracleScriptableObject scObj, dictSqlOrder lstObjsNotAdded)
		{
			Dictionary<string, List<string>> dictTypes;
			List<string> lstNames;
			string strSchemaName = scObj.ObjectTypeName;

			if (lstObjsNotAdded.ContainsKey(strSchemaName))
			{
				dictTypes = lstObjsNotAdded[strSchemaName];
			}
			else
			{
				dictTypes = new Dictionary<string, List<string>>();
				lstObjsNotAdded[strSchemaName] = dictTypes;
			}

			if (dictTypes.ContainsKey(scObj.ObjectTypeName))
			{
				lstNames = dictTypes[scObj.ObjectTypeName];
			}
			else
			{
				lstNames = new List<string>();
				dictTypes[scObj.ObjectTypeName] = lstNames;
			}

			lstNames.Add(((IOracleScNamedEntity)scObj).Name);
		}

		/// <summary>
		/// Returns the owning schema for each object type. Tables, views, program units, synonyms
		/// and sequences go through OracleScSqlGeneratorUtils; constraints use Owner; indexes and
		/// triggers use TableOwner. Any other type returns an empty string.
		/// </summary>
		internal static string GetSchemaName(IOracleScObject scObj)
		{
			string strSch = string.Empty;

			switch (scObj.ObjectType)
			{
				case OracleScObjectType.RelationalTable:
				case OracleScObjectType.XMLTable:
				case OracleScObjectType.RelationalView:
				case OracleScObjectType.XMLView:
				case OracleScObjectType.Procedure:
				case OracleScObjectType.Function:
				case OracleScObjectType.Package:
				case OracleScObjectType.Synonym:
				case OracleScObjectType.Sequence:

					strSch = OracleScSqlGeneratorUtils.GetSchemaName(scObj);
					break;


				case OracleScObjectType.PrimaryKeyConstraint:
					{
						OracleScPrimaryKeyConstraint scObjPK = scObj as OracleScPrimaryKeyConstraint;
						strSch = scObjPK.Owner;
					}
					break;

				case OracleScObjectType.UniqueKeyConstraint:
					{
						OracleScUniqueKeyConstraint scObjUK = scObj as OracleScUniqueKeyConstraint;
						strSch = scObjUK.Owner;
					}
					break;

				case OracleScObjectType.ForeignKeyConstraint:
					{
						OracleScForeignKeyConstraint scObjFK = scObj as OracleScForeignKeyConstraint;
						strSch = scObjFK.Owner;
					}
					break;

				case OracleScObjectType.CheckConstraint:
					{
						OracleScCheckConstraint scObjCC = scObj as OracleScCheckConstraint;
						strSch = scObjCC.Owner;
					}
					break;

				case OracleScObjectType.RefColumnConstraint:
				case OracleScObjectType.WithCheckOptionConstraint:
				case OracleScObjectType.WithReadOnlyConstraint:
					{
						OracleScConstraint scObjCn = scObj as OracleScConstraint;
						strSch = scObjCn.Owner;
					}
					break;


				case OracleScObjectType.TableIndex:
					{
						OracleScIndex scObjI = scObj as OracleScIndex;
						strSch = scObjI.TableOwner;
					}
					break;

				case OracleScObjectType.TableTrigger:
				case OracleScObjectType.ViewTrigger:
					{
						OracleScTrigger scObjT = scObj as OracleScTrigger;
						strSch = scObjT.TableOwner;
					}
					break;

				// These cases leave strSch empty, the same as types not listed.
				case OracleScObjectType.IOTTable:

				break;

				case OracleScObjectType.ObjectTable:

				break;

				case OracleScObjectType.ObjectView:

				break;

				case OracleScObjectType.PackageBody:

				break;

				case OracleScObjectType.SchemaTrigger:

				break;

				case OracleScObjectType.DatabaseTrigger:

				break;

				case OracleScObjectType.Constraint:

				break;

				case OracleScObjectType.TableConstraint:

				break;

				case OracleScObjectType.ViewConstraint:

				break;
			}
			return strSch;
		}

		/// <summary>
		/// Adds the deploy script as a time-stamped .sql file under folderNode and adds one to that
		/// folder's summary count. It returns the full path, the first output of
		/// GetFileNameWithPath, or an empty string when folderNode is null.
		/// </summary>
		internal static string AddDeployScript(OracleVsDBProjHierarchy dbProjHierarchy, ref Dictionary<string, int> dictSummary, string strProjFilePath
		, string strDeployScript, string strFolderName, HierarchyNode folderNode, out HierarchyNode deployFileNode)
		{
			deployFileNode = null;

			string strFileName;
			string strFileNameWithRelativePath;
			string strFileNameRelativePath = string.Empty;

			if (folderNode != null)
			{
				// First add the sql file to project hierarchy
				DateTime dt = DateTime.Now;
				// The date and time parts are not zero-padded. GetUniqueFileName still adds a
				// suffix if the name is taken.
				strFileName = string.Format("DeployScript-{0}-{1}-{2}-{3}-{4}-{5}", dt.Month, dt.Day, dt.Year, dt.Hour, dt.Minute, dt.Second);

				SortedList existingFiles = new SortedList();

				for (HierarchyNode fileNodeTemp = folderNode.FirstChild; (fileNodeTemp != null); fileNodeTemp = fileNodeTemp.NextSibling)
				{
					existingFiles.Add(fileNodeTemp.Url.ToLower(), null);
				}
				strFileName = GetUniqueFileName(existingFiles, strProjFilePath, strFolderName, strFileName);
				GetFileNameWithPath(strProjFilePath, strFolderName, strFileName, out strFileNameRelativePath, out strFileNameWithRelativePath);

				dbProjHierarchy.AddFileToHierarchy(folderNode, strFileNameRelativePath, strFileNameWithRelativePath, strDeployScript, out deployFileNode);

				if (dictSummary.ContainsKey(strFolderName))
				{
					dictSummary[strFolderName] = dictSummary[strFolderName] + 1;
				}
				else
				{
					dictSummary.Add(strFolderName, 1);
				}
			}
			return strFileNameRelativePath;
		}

		/// <summary>
		/// Groups the scripts by target folder and skips objects with a blank folder or a blank
		/// file name. Indices run from 0 over the kept files only, so the returned count equals the
		/// number of grouped files.
		/// </summary>
		internal static int GetFileAndFolderNames(List<Tuple<IOracleScriptableObject, string>> sqls
		, ref Dictionary<string, List<KeyValuePair<int, object[]>>> groupedFiles, string specificFolderName)
		{
			List<KeyValuePair<int, object[]>> lstFiles;
			IOracleScriptableObject scriptableObj;
			string strFileName = string.Empty;
			string strFileNameRoot = string.Empty;
			string strFolderName = string.Empty;
			string strObjType = string.Empty;
			string strFileContents;
			string strHeader;
			string strName = string.Empty;
			int index = 0;
			bool bCreateSubFolders = !string.IsNullOrEmpty(specificFolderName);

			foreach (Tuple<IOracleScriptableObject, string> sqlInfo in sqls)
			{
				scriptableObj = sqlInfo.Item1;
				strObjType = sqlInfo.Item1.ObjectDisplayType;
				strFolderName = bCreateSubFolders ? specificFolderName : sqlInfo.Item1.FolderName;

				if (string.IsNullOrWhiteSpace(strFolderName))
				{
					continue;
				}

				// Replaces @, whitespace, backslash, slash, colon, *, ?, quote, <, > and | with
				// "_". For example, "HR.EMP DATA" becomes "HR.EMP_DATA".
				strFileNameRoot = Regex.Replace(scriptableObj.FileName, "[@\\s\\\\\\/:\\*\\?\"<>|]", "_");
				strName = scriptableObj.ObjectDisplayName;

				if (string.IsNullOrWhiteSpace(strFileNameRoot))
				{
					continue;
				}

				// A resource header with the object type, its name and the current time is put
				// before the script, followed by CRLF.
				strHeader = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGeneratedComment), strObjType, strName, DateTime.Now);
				strFileContents = string.Format("{0}{1}{2}", strHeader, "\r\n", sqlInfo.Item2);

				if (groupedFiles.ContainsKey(strFolderName))
				{
					lstFiles = groupedFiles[strFolderName];
				}
				else
				{
					lstFiles = new List<KeyValuePair<int, object[]>>();
					groupedFiles.Add(strFolderName, lstFiles);
				}
				// The stored array holds the file name root, the contents and the object, which
				// the caller reads back at positions 0, 1 and 2.
				lstFiles.Add(new KeyValuePair<int, object[]>(index++, new object[] { strFileNameRoot, strFileContents, scriptableObj }));
			}
			return index;
		}



	}

}
