namespace OracleInternal.Common
{
  /// <summary>
  /// InputOutput is 0x30, which is Input 0x20 | Output 0x10, so a test for either bit succeeds on
  /// InputOutput.
  /// </summary>
  internal enum BindDirection : byte
  {
    Input = 32, // 0x20
    Output = 16, // 0x10
    InputOutput = 48, // 0x30
  }
}
