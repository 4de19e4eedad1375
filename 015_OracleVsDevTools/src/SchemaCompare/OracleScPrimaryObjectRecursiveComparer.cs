/*
 * Wraps the generic recursive comparison of one primary object with start and end progress
 * notifications. It advances the shared processed-item counter by one for each object compared.
 */
using System;


namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScPrimaryObjectRecursiveComparer : OracleScObjectGenericRecursiveComparer
    {
        public OracleScPrimaryObjectRecursiveComparer(OracleScObjectGenericRecursiveComparerBuilder builder)
            : base(builder) {}

        public override OracleScObjectDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand,
            OracleScObjectEntityState state)
        {
            OracleScProcessingContext processingContext = m_vParentBuilder.ProcessingContext;
            // The counter is read before the nested comparison and written back as that snapshot
            // plus one, so any change the nested comparison makes to ProcessedItems is
            // overwritten. Example: with 7 before, the start notification reports 7 and the end
            // notification reports and stores 8.
            UInt32 currentProcessItems = processingContext.ProcessedItems;
            processingContext.NotifyProgressChanged( currentProcessItems, new OracleScComparisonNotificationData(OracleScProcessingNotificationType.StartProcessing,
                                                                                                                    OracleScProcessingItem.None,
                                                                                                                    leftOperand,
                                                                                                                    rightOperand));
            // If this call throws, no end notification is sent and the counter keeps its old
            // value.
            OracleScObjectDifference oracleScObjectDifference = base.CompareObjects(leftOperand, rightOperand, state);
            currentProcessItems += 1;
            processingContext.ProcessedItems = currentProcessItems;
            // Both notifications carry the same operands and OracleScProcessingItem.None and
            // differ only in the notification type.
            processingContext.NotifyProgressChanged(currentProcessItems, new OracleScComparisonNotificationData(OracleScProcessingNotificationType.EndProcessing, 
                                                                                                                OracleScProcessingItem.None,
                                                                                                                leftOperand, 
                                                                                                                rightOperand));

            return oracleScObjectDifference;
        }

    }
}
