/*
 * Holds the state of one query run. The constructor classifies the query, finds its bind variables
 * and prompts for their values through OracleUILQueryWindowParamInp. CreateDataReader later binds
 * those values and executes the command. The reader, the last warning and any stored Oracle error
 * are read back through properties, and Dispose closes the reader. Since prompting happens in the
 * constructor, building this object can show a dialog or throw a user-cancel exception.
 */
using System;
using System.Collections.Generic;
using Oracle.DataAccess.Client;
using System.Data;
using Oracle.VsDevTools;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
  internal class OracleUILQueryData
  {
    public OracleUILQueryData(string query)
    {
        m_query = query;
        m_queryCommandType = OracleUILQueryCommand.GetCommandType(m_query);
        m_bindingVarsAndValues = CheckAndReadBindingVars(query);
    }

    internal void Dispose()
    {
      // Only an open reader is closed and released; a reader that is already closed keeps its
      // reference.
      if (m_dr != null && ! m_dr.IsClosed)
      {
        m_dr.Close();
        m_dr = null;
      }
    }

    internal IDataReader QueryDataReader { get { return m_dr; } }
    internal string QueryString { get { return m_query; } }
    internal string WarningMessage { get { return m_warningMessage; } }
    internal List<OracleUIVReadInpParams> BindingVarsAndValues { get { return m_bindingVarsAndValues; } }
    internal OracleUILQueryCommandType QueryCommandType { get { return m_queryCommandType; } }
    internal Exception ExecutionException { get { return m_ex; } }

    internal void CreateDataReader(OracleUILQueryCommand uilCmd, OracleCommand oracleCmd)
    {
        oracleCmd.CommandText = m_query;
        m_ex = null;

        // Parameters are cleared first so values from an earlier run on the same command are not
        // added twice.
        oracleCmd.Parameters.Clear();

        if (m_bindingVarsAndValues != null)
        {
          foreach (OracleUIVReadInpParams vr in m_bindingVarsAndValues)
          {
            OracleParameter orp;
            // Every bind value is sent as an input-output Varchar2 parameter named after the
            // variable, whatever its type in the query.
            orp = new OracleParameter(vr.Name, OracleDbType.Varchar2);
            orp.Direction = ParameterDirection.InputOutput;
            orp.Value = vr.Value;
            oracleCmd.Parameters.Add(orp);
          }
        }

        try
        {
          m_warningMessage = null;

          // The handler is attached only for this execution and removed in finally; InfoMessage
          // keeps just the last message.
          oracleCmd.Connection.InfoMessage += InfoMessage;
          m_dr = OracleUILHelper.ExecuteReader(oracleCmd);
        }
        catch (OracleException ox)
        {
          OracleSVCDbg.WriteLine("Exception:  " + ox.Message);
          OracleSVCDbg.WriteLine("ErrorCount: " + ox.Errors.Count);
          OracleSVCDbg.WriteLine("DataSource: " + ox.DataSource);
          OracleSVCDbg.WriteLine("Source:     " + ox.Source);
          OracleSVCDbg.WriteLine("Number:     " + ox.Number);
          // Other Oracle errors are stored in ExecutionException and not rethrown; error number
          // 1013 is turned into a user-cancel exception.
          m_ex = ox;
          if (ox.Number == 1013)
            throw new OracleIntEx(OracleIntExType.UserCancel);
        }
        catch(Exception e)
        {
          OracleSVCDbg.WriteLine("**** Exception: " + e.Message);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILQueryCommandReder.CreateDataRederForText",
            "Exception when executing command(s). ", 0, e);
          throw;
        }
        finally
        {
          oracleCmd.Connection.InfoMessage -= InfoMessage;
          // A pending cancel is checked after every outcome; a throw from finally replaces any
          // exception already propagating.
          if (uilCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
            throw new OracleIntEx(OracleIntExType.UserCancel);
        }
    }
    // Get the binding variable names from the specified lexer tokens
    private List<string> GetBindingVariables(List<LexerToken> src)
    {
        List<string> returnList = new List<string>();
        bool foundBindingVarIndicator = false;
        string bindVarToken = ":"; // ":variable"

        foreach (LexerToken lt in src)
        {
          if (foundBindingVarIndicator)
          {
            if (lt.type == Token.IDENTIFIER ||
                lt.type == Token.DIGITS)
            {
              // Example: ":x ... :x ... :1" gives ["x","1"]; names are trimmed and kept once, in
              // first-seen order, and a ':' followed by any other token type is skipped.
              if (! returnList.Contains(lt.content.Trim()))
                returnList.Add(lt.content.Trim());
            }
            foundBindingVarIndicator = false;
          }
          else if (bindVarToken.Equals(lt.content))
          {
            foundBindingVarIndicator = true;
          }
        }
        return returnList;
    }

    private List<OracleUIVReadInpParams> CheckAndReadBindingVars(string query)
    {
        List<LexerToken> src  = LexerToken.parse(query);
        List<string> vars = GetBindingVariables(src);
        // Null, not an empty list, means there are no bind variables, and CreateDataReader then
        // adds no parameters.
        if (vars.Count == 0)
          return null;

        // prompt user for values
        List<OracleUIVReadInpParams> valueList = new List<OracleUIVReadInpParams>();
        foreach(string s in vars)
        {
            // Each variable starts with the text "NULL" as its default value.
            valueList.Add(new OracleUIVReadInpParams {Name = s, Value = "NULL"});
        }

        OracleUILQueryWindowParamInp pinp = new OracleUILQueryWindowParamInp(valueList);
        try
        {
          pinp.Run();
        }
        catch (OracleIntEx ex)
        {
          if (ex.ExType == OracleIntExType.UserCancel)
            throw new OracleIntEx(OracleIntExType.UserCancel);

          OracleSVCDbg.WriteLine(ex);
          // On any other internal exception the default values are returned as they are.
          return valueList;
        }
        return pinp.ValuesRead;
    }
    private void InfoMessage(object sender, OracleInfoMessageEventArgs args)
    {
      OracleSVCDbg.WriteLine("Source=" + args.Source);
      OracleSVCDbg.WriteLine("Message=" + args.Message);
      m_warningMessage = args.Message;
    }

    private IDataReader m_dr;
    private string m_query;
    private Exception m_ex;
    private string m_warningMessage;
    private OracleUILQueryCommandType m_queryCommandType;

    private List<OracleUIVReadInpParams> m_bindingVarsAndValues;
  }
}
