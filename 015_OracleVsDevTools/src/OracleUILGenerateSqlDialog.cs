/*
 * Shows a save-file dialog, then builds CREATE (or register) SQL for each database object passed
 * in and writes the script to the chosen file, one list entry per line. Run opens the connection,
 * configures and shows the dialog, stores the chosen path in m_filePath and hands the dialog
 * result to PostRun. On OK, PostRun first builds the whole script in memory and only then opens
 * the file, so a failure while generating leaves any existing file untouched. On any other result
 * the dialog is marked cancelled and nothing is generated.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	public sealed class OracleUILGenerateSqlDialog : OracleUILDialogBase
	{
		#region Constructor, Factories & Destructor

		/// <summary>
		/// Only stores its arguments; all work happens in Run. A null object array is accepted, and
		/// PostRun then returns without creating a file.
		/// </summary>
		public OracleUILGenerateSqlDialog(OracleUILConn conn, OmoObject[] omoObjects)
		{
			m_conn = conn;
			m_omoObjects = omoObjects;
		} //OracleUILGenerateSqlDialog()

		#endregion //Constructor, Factories & Destructor

		#region Public Methods

		/// <summary>
		/// Order matters: PreRun and Open run before the dialog, and m_filePath must be set before
		/// PostRun reads it.
		/// </summary>
		public override void Run(IWin32Window dialogParent)
		{
			//start connecting to Oracle
			base.PreRun();

			m_conn.Open();

			//save the scripts into a file   
			SaveFileDialog dlgSaveFile = new SaveFileDialog(); //fileDialog will be displayed

			try
			{
				dlgSaveFile.AddExtension = true;
				dlgSaveFile.CheckFileExists = false;
				dlgSaveFile.CheckPathExists = true;
				dlgSaveFile.CreatePrompt = false;
				// With AddExtension true, a typed name such as "create_all" is saved as
				// "create_all.sql".
				dlgSaveFile.DefaultExt = "sql";
				dlgSaveFile.Filter = OracleSVCRes.GetString (OracleRESStr.QueryFileFilter);
				dlgSaveFile.FilterIndex = 0;
				dlgSaveFile.OverwritePrompt = true;
				dlgSaveFile.ValidateNames = true;

				dlgSaveFile.Title = OracleSVCRes.GetString (OracleRESStr.LblCaptionGenerateCreateScript);

				DialogResult eResult = dlgSaveFile.ShowDialog(dialogParent);

				// Read whether or not the user confirmed; PostRun uses it only when the result is
				// OK.
				m_filePath = dlgSaveFile.FileName;

				PostRun(eResult);
			}
			finally
			{
				// Runs even if PostRun throws, so the dialog is released on every path.
				dlgSaveFile.Dispose ();
			}
		} //Run()
		#endregion Public Methods

		#region Protected Methods
		
		protected override void PostRun (DialogResult result)
		{
			// Only OK generates SQL; Cancel or closing the dialog goes to SetCancelled.
			if (result == DialogResult.OK)
			{
				Cursor oldCursor = Cursor.Current;
				// The outer finally restores the cursor on every exit, including the early
				// returns.
				Cursor.Current = Cursors.WaitCursor;

				try
				{
                    // sqlArray and sqlComment are overwritten for each object; sqlList gathers the
                    // script lines for all objects in input order.
                    ICollection sqlArray = null;
                    string sqlComment = string.Empty;
                    ArrayList sqlList = new ArrayList();
                    // A queue sets this false for its own object only; it is reset to true
                    // after each object is added.
                    bool separateStatements = true;

                    try
                    {
                        // The cursor is reset here and again by the outer finally, so no file is
                        // created and the cursor is restored.
                        if (m_omoObjects == null)
                        {
                            Cursor.Current = oldCursor;
                            return;
                        }


						foreach (OmoObject tmpTeng in m_omoObjects)
						{
							// Each object is initialized before its SQL is requested; an exception
							// here aborts the whole script.
							tmpTeng.Initialize();

							//Check if object is a 'User' 
							if (tmpTeng.DatabaseObjectType == TypeOfDatabaseObject.User)
								sqlList.AddRange(OracleUILHelper.GetSQLListForUserorRole(tmpTeng as Oracle.Management.Omo.User, true));
							//Check if object is a 'Role' 
							else if (tmpTeng.DatabaseObjectType == TypeOfDatabaseObject.Role)
								sqlList.AddRange(OracleUILHelper.GetSQLListForUserorRole(tmpTeng as Oracle.Management.Omo.Role, false));
							else
							{
								// Maps each object type to a header comment label and its SQL;
								// users and roles were handled above and bypass AddToSQlList.
								switch (tmpTeng.DatabaseObjectType)
								{
									case TypeOfDatabaseObject.Table:
									case TypeOfDatabaseObject.RelationalTable:
									case TypeOfDatabaseObject.XmlTable:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Table);
										sqlArray = ((TableBase)tmpTeng).GetCreateSQLs(OracleUILConn.AppendSchemaName);
										break;

									case TypeOfDatabaseObject.View:
									case TypeOfDatabaseObject.RelationalView:
									case TypeOfDatabaseObject.XmlView:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.View);
										sqlArray = ((ViewBase)tmpTeng).GetCreateSQLs(false);
										break;

									case TypeOfDatabaseObject.Trigger:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.TableTrigger);
										sqlArray = new string[]{((TriggerBase)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.Procedure:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.StoredProcedure);
										sqlArray = new string[]{((StoredProcedure)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.Function:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Function);
										sqlArray = new string[] {((Function)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.Sequence:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Sequence);
										sqlArray = new string[] { ((Sequence)tmpTeng).GetCreateSQL(OracleUILConn.AppendSchemaName) };
										break;

									case TypeOfDatabaseObject.Synonym:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Synonym);
										sqlArray = new string[] { ((Synonym)tmpTeng).GetCreateSQL(OracleUILConn.AppendSchemaName) };
										break;

									case TypeOfDatabaseObject.XmlSchema:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.XMLSchema);
                                        sqlArray = new string[] { ((XMLSchema)tmpTeng).GetRegisterSQL(OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.Package:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Package);
										sqlArray = new string[]{((Package)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.PackageBody:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.PackageBody);
										sqlArray = new string[]{((PackageBody)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.CollectionType:
										CollectionType ctornt;

										ctornt = tmpTeng as CollectionType;

										// The header label follows the collection kind: Varray
										// types get the Varray label, every other kind gets the
										// nested-table label.
										if (ctornt.CollectionsType == CollType.Varray)
											sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Varray);
										else
											sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.NestedTable);

										sqlArray = new string[]{((CollectionType)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.ObjectType:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.OBJECT);
										sqlArray = new string[]{((ObjectType)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;

									case TypeOfDatabaseObject.ObjectTypeBody:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.UDTTypeBody);
										sqlArray = new string[]{((ObjectTypeBody)tmpTeng).GetCreateSQL(false, OracleUILConn.AppendSchemaName)};
										break;
                                    case TypeOfDatabaseObject.Queue:
                                        sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.Queue);
                                        Oracle.Management.Omo.Queue tmpQueue = (Oracle.Management.Omo.Queue)tmpTeng;
										// Builds one text block: the queue's CREATE, then each
										// subscriber's and each propagation's, each followed by a
										// line holding "/". For example, one subscriber and no
										// propagations gives two statements, each ending in a "/"
										// line.
										StringBuilder sb = new StringBuilder(500);
                                        sb.Append(tmpQueue.GetCreateSQL(OracleUILConn.AppendSchemaName));
										sb.Append("\r\n");
                                        sb.Append("/");
										sb.Append("\r\n");
										foreach (Subscriber subscriber in tmpQueue.Subscribers)
										{
											// Only uninitialized subscribers are initialized, so
											// ones that are already loaded are not initialized
											// again.
											if (!subscriber.IsInitialized)
												subscriber.Initialize();
											sb.Append(subscriber.GetCreateSQL(false, OracleUILConn.AppendSchemaName));	
											sb.Append("\r\n");
                                            sb.Append("/");
											sb.Append("\r\n");
										}
										foreach (Propagation propagation in tmpQueue.Propagations)
										{
											if (!propagation.IsInitialized)
												propagation.Initialize();
											sb.Append(propagation.GetCreateSQL(false, OracleUILConn.AppendSchemaName));							
											sb.Append("\r\n");
                                            sb.Append("/");
											sb.Append("\r\n");
										}
                                        sqlArray = new string[] { sb.ToString() };
                                        // The block already carries its own separators, so this
                                        // object alone is added without splitting; the flag is
                                        // reset after AddToSQlList.
                                        separateStatements = false;
                                        break;
                                    case TypeOfDatabaseObject.QueueTable:
                                        sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.QueueTable);
                                        QueueTable tmpQueueTable = (QueueTable)tmpTeng;
                                        // The queue table's own multi-consumer and secure flags
                                        // are passed back in, so the script matches the existing
                                        // table.
                                        sqlArray = new string[] { tmpQueueTable.GetCreateSQL(OracleUILConn.AppendSchemaName, tmpQueueTable.IsMultiConsumer,tmpQueueTable.IsSecure)};
                                        break;
									case TypeOfDatabaseObject.PluggableDB:
										sqlComment = OracleUILHelper.GetGeneratedComment(tmpTeng.OwnerSchemaName, tmpTeng.Name, OracleUILObjectType.PluggableDB);
										sqlArray = new string[] { ((PluggableDB)tmpTeng).GetCreateSQL("*******")};
										break;

									// Unknown types are logged and skipped. The continue also
									// skips AddToSQlList, so the previous object's sqlArray is not
									// added a second time.
									default:
										sqlComment = string.Empty;
										OracleSVCDbg.WriteLine("Unhandled object type {0}.", tmpTeng.GetType().ToString());
										continue;
								}

								//Add to list
								OracleUILHelper.AddToSQlList(sqlArray, sqlComment, sqlList, false, separateStatements);
								// Restores the default so the next object is split normally.
								separateStatements = true;
							}
						}
					}
					catch(Exception ex)
					{
						// Any generation failure ends PostRun before the file is opened, so
						// nothing is written.
						OracleSVCDbg.WriteLine (ex);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILGenerateSqlDialog.PostRun", "Exception in Generate SQL dialog PostRun method", 0, ex);

						// A wrapped-source error shows its own message under the general title.
						// Other errors are shown through the write-error text under this dialog's
						// caption.
						if (ex is OmoException && ((OmoException) ex).ErrorCode == OracleOmoErrors.SOURCE_WRAPPED)
						{
							OracleUILGlobal.VSGPkg.ShowMessageBox (OracleUILGlobal.UILContext.MessageBoxTitle ,
								ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
						} 
						else
						{
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
								string.Format (OracleSVCRes.GetString(OracleRESStr.MsgErrorWritingToFile), ex.Message), 0, 
								OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
						}

						return;
					}
				
					// Opens with append false, so an existing file is replaced. The save dialog
					// has already asked before overwriting.
					StreamWriter fileWriter = new StreamWriter(m_filePath, false);

					try
					{
						// Each entry becomes one line. A non-string entry would fail the cast and
						// end up in the catch below.
						foreach(string str in sqlList)
						{
							fileWriter.WriteLine(str);
						}
					
					}
					catch (Exception ex)
					{
                        OracleSVCDbg.WriteLine(ex);

						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILGenerateSqlDialog.PostRun", "Exception while writing the script to a file", 0, ex);

						OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
							String.Format ("An error occurred while writing the script:\n{0}", ex.Message), 0, 
							OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
			
						// The finally still flushes and closes the writer, so lines written before
						// the failure stay in the file.
						return;
					}

					finally
					{
						fileWriter.Flush ();
						fileWriter.Close ();
					}
		
				}
				finally
				{
					//reinitialize the cursor type to oldCursor
					Cursor.Current = oldCursor; 
				}
			}
			else
			{
				// Lets callers tell a cancelled dialog from a finished one; no file is touched.
				this.SetCancelled(true);
				
			}
		} //PostRun()
		#endregion Protected Methods

		#region Private instance fields

		OracleUILConn m_conn;
		private OmoObject[] m_omoObjects;
		/// <summary>
		/// Set in Run from the dialog after ShowDialog returns; read only by PostRun when the
		/// result is OK.
		/// </summary>
		private string m_filePath;

		#endregion //Private instance fields


	}
}
