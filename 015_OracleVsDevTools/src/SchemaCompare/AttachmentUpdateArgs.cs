using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A class to represent attachment update notification arguments.
    /// </summary>
    internal class AttachmentUpdateArgs : EventArgs
    {
        /// <summary>
        /// Holder for the notification flags.
        /// </summary>
        private uint m_vNotificationFlags;

        /// <summary>
        /// Instance property.
        /// Notification flags.
        /// </summary>
        public uint NotificationFlags
        {
            get { return m_vNotificationFlags; }
        }

        /// <summary>
        /// Instance method.
        /// Constructor.
        /// </summary>
        /// <param name="notificationFlags">notification flags</param>
        public AttachmentUpdateArgs(uint notificationFlags)
        {
            // The flags are set only here and are read-only afterwards.
            m_vNotificationFlags = notificationFlags;
        }
    }
}
