/*
 * Describes a named batch job holding three synchronized FIFO containers of items, for setup, main
 * and completion work. It also sets the item contract: three events of the shared delegate type,
 * matching Do methods that return bool, a cancel flag, an operation name and pre- and
 * post-processing descriptions.
 */
namespace Oracle.VsDevTools.DDEX2
{
   public delegate bool BatchJobProcessingDelegate( object actor, object[] args );

   public interface IOracleBatchJob
   {
      string JobName { get; }

      OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get; }

      OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get; }

      OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems { get; }
   }

   public interface IOracleBatchJobItem
   {
      event BatchJobProcessingDelegate ProcessJobItem;

      event BatchJobProcessingDelegate SetupJobItem;

      event BatchJobProcessingDelegate CompletionJobItem;

      bool CancelRemainingProcessing { get; }

      string Operation { get; }

      string PreProcessingOperationDescription { get; }

      string PostProcessingOperationDescription { get; }

      string ItemName { get; }

      bool DoProcessJobItem( object[] args );

      bool DoSetupJobItem( object[] args );

      bool DoCompletionJobItem( object[] args );
   }

   /// <summary>
   /// None is 0 and thus the value of an unset field.
   /// </summary>
   internal enum CfgProducts
   {
      None = 0,
      ODPU = 1,
      ODPM = 2,
      ODPUEF6 = 3,
      ODPMEF6 = 4,
   }
}
