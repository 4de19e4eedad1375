namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
    {
    }
