/*
 * Plain data holders for a PL/SQL function or procedure: its name, kind, line number, and each
 * parameter's name, type and direction.
 */
using System;

namespace Oracle.VsDevTools
{
 public class OracleMethodMetaData
 {
  public string Name;
  public string Type;	// functin / Procedure
  public int LineNum;
  public OracleParameterMetaData[] Parameters;

  public OracleMethodMetaData()
  {
  }
 }

 public class OracleParameterMetaData
 {
  public string Name;
  public string Type;
  public string Direction;

  public OracleParameterMetaData()
  {
  }
 }
}
