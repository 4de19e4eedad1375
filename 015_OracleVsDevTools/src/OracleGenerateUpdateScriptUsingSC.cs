/*
 * Builds an update script by handing the comparison direction and the object/SQL pairs to the
 * schema-compare results document, and sends cancellation to that same document. The constructor
 * passes an empty string as the base class's third argument and fills the base cancel-question
 * text.
 */
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools;
using Oracle.VsDevTools.SchemaCompare;
using System.Windows;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	internal class OracleGenerateUpdateScriptUsingSC : OracleGenerateScriptUsingSC
	{
		OracleUILScResultsDocData m_docData;

		/// <param name="strDialogTitle"></param>
		/// <param name="strDialogDescription"></param>
		/// <param name="docData"></param>
		internal OracleGenerateUpdateScriptUsingSC(string strDialogTitle, string strDialogDescription, OracleUILScResultsDocData docData) :
			base(strDialogTitle, strDialogDescription, string.Empty)
		{
			this.m_docData = docData;
			string strMessage = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCancelQuestion);
			// The cancel question is a format string whose placeholder is filled with the
			// add-to-database-project report title.
			this.m_strCancelGCSToProjQuestion = string.Format(strMessage, OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjReportTitle));
		}

		/// <param name="diffDirection"></param>
		/// <param name="sqls"></param>
		/// <param name="strSqlScript"></param>
		internal override GenerateScriptResult GenerateCreateOrUpdateScript(OracleScComparisonDirectionDisplay diffDirection, List<KeyValuePair<IOracleScObject, string>> sqls, ref string strSqlScript)
		{
			// The script comes entirely from the document data, and the result is reported as
			// Succeeded whatever text is returned.
			strSqlScript = m_docData.GenerateUpdateScript(diffDirection, sqls);
			return GenerateScriptResult.Succeeded;
		}

		internal override void CancelOperation()
		{
			m_docData.CancelScriptGenerationForAddToDbProjectOperation();
		}
	}
}
