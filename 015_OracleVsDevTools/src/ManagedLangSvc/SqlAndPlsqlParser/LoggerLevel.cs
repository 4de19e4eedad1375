namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// Logger severity levels
    /// </summary>
    public enum LoggerLevel
    {
        /// <summary>
        /// 0 is the only level defined.
        /// </summary>
        WARNING = 0				
    }    
}
