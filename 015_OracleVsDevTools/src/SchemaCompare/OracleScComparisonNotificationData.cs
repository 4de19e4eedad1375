using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Provides data in relation to notifications of progress (such as find, process, populate, compare
    /// and etc.) of comparisons
    /// </summary>
    internal class OracleScProcessingNotificationData
    {
#region Class attributes

        /// <summary>
        /// <see cref="P:NotificationType"/>
        /// </summary>
        protected OracleScProcessingNotificationType m_vNotificationType;

        /// <summary>
        /// <see cref="P:NotificationType"/>
        /// </summary>
        public OracleScProcessingNotificationType NotificationType
        {
            get { return m_vNotificationType; }
        }

        /// <summary>
        /// <see cref="P:ProcessingItem"/>
        /// </summary>
        protected OracleScProcessingItem m_vProcessingItem;

        /// <summary>
        /// Type of processing that we are currently locked in
        /// </summary>
        public OracleScProcessingItem ProcessingItem
        {
            get { return m_vProcessingItem; }
        }

#endregion

#region Constructor

        /// <summary>
        /// Both fields are set only here and exposed read-only, so a notification's type and
        /// processing item never change after it is raised.
        /// </summary>
        public OracleScProcessingNotificationData(OracleScProcessingNotificationType notificationType,
                                                  OracleScProcessingItem processingItem)
        {
            // Values are stored as given, with no validation, so any enum value passed by the
            // caller is what listeners see.
            m_vNotificationType = notificationType;
            m_vProcessingItem = processingItem;
        }

#endregion
    }

    /// <summary>
    /// Provides data in relation to notifications of progress (such as find, process, populate, compare
    /// and etc.) of comparisons
    /// </summary>
    internal class OracleScPopulationNotificationData : OracleScProcessingNotificationData
    {
#region Class attributes

        /// <summary>
        /// <see cref="P:ObjectType"/>
        /// </summary>
        protected OracleScObjectType m_vObjectType;

        /// <summary>
        /// <see cref="P:ObjectType"/>
        /// </summary>
        public OracleScObjectType ObjectType
        {
            get { return m_vObjectType; }
        }

#endregion

#region Constructor

        /// <summary>
        /// Adds the object type being populated to the base notification, so a listener can tell
        /// which kind of schema object the population step is working on.
        /// </summary>
        public OracleScPopulationNotificationData(OracleScProcessingNotificationType notificationType,
            OracleScProcessingItem processingItem,
            OracleScObjectType objectType)
            :
                base(notificationType, processingItem)
        {
            // The object type is fixed at construction, like the inherited notification type and
            // processing item.
            m_vObjectType = objectType;
        }

#endregion
    }

    /// <summary>
    /// Provides data in relation to notifications of progress (such as find, process, populate, compare
    /// and etc.) of comparisons
    /// </summary>
    internal class OracleScComparisonNotificationData : OracleScProcessingNotificationData
    {
#region Class attributes

        /// <summary>
        /// <see cref="P:LeftOperand"/>
        /// </summary>
        protected IOracleScObject m_vLeftOperand;

        /// <summary>
        /// <see cref="P:LeftOperand"/>
        /// </summary>
        public IOracleScObject LeftOperand
        {
            get { return m_vLeftOperand; }
        }

        /// <summary>
        /// <see cref="P:RightOperand"/>
        /// </summary>
        protected IOracleScObject m_vRightOperand;

        /// <summary>
        /// <see cref="P:RightOperand"/>
        /// </summary>
        public IOracleScObject RightOperand
        {
            get { return m_vRightOperand; }
        }

#endregion

#region Constructor

        /// <summary>
        /// Carries the pair of objects being compared. Either operand may be null, because the
        /// constructor does not check them, and listeners must allow for that.
        /// </summary>
        public OracleScComparisonNotificationData(OracleScProcessingNotificationType notificationType,
                                                  OracleScProcessingItem processingItem,
                                                  IOracleScObject leftOperand,
                                                  IOracleScObject rightOperand)
            :
                base(notificationType, processingItem)
        {
            // Left and right keep the order the caller passes, so swapping the arguments swaps
            // which side a listener reports.
            m_vLeftOperand = leftOperand;
            m_vRightOperand = rightOperand;
        }

#endregion
    }
}
