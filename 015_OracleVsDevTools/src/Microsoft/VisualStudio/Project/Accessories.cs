using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project
{
    /// <summary>
    /// The event arguments to be passed when project file is opened
    /// </summary>
    public class AfterProjectFileOpenedEventArgs : EventArgs
    {
        /// <summary>
        /// These argument classes are read-only. Values are set only through internal constructors,
        /// so only this assembly can create them.
        /// </summary>
        private bool added;

        internal bool Added
        {
            get { return this.added; }
        }

        /// <summary>
        /// Internal, so only this assembly can raise the event with these arguments.
        /// </summary>
        internal AfterProjectFileOpenedEventArgs(bool added)
        {
            this.added = added;
        }
    }

    /// <summary>
    /// The event arguments to be passed when  project file is closed
    /// </summary>
    public class BeforeProjectFileClosedEventArgs : EventArgs
    {
        private bool removed;

        internal bool Removed
        {
            get { return this.removed; }
        }

        internal BeforeProjectFileClosedEventArgs(bool removed)
        {
            this.removed = removed;
        }
    }

    /// <summary>
    /// The event arguments for events that fire when a hierarchy child node is added or removed.
    /// </summary>
    internal class HierarchyNodeEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and never reassigned.
        /// </summary>
        private HierarchyNode child;

        internal HierarchyNodeEventArgs(HierarchyNode child)
        {
            this.child = child;
        }

        /// <summary>
        /// The child node that was added or removed.
        /// </summary>
        public HierarchyNode Child
        {
            get { return this.child; }
        }
    }

    /// <summary>
    /// The event argument to be passed when a file on disk is changed from the project
    /// </summary>
    internal class FileChangedOnDiskEventArgs : EventArgs
    {
        private string fileName;
        private uint itemID;
        /// <summary>
        /// The flags can combine several kinds of change at once, so test individual bits rather
        /// than comparing for equality.
        /// </summary>
        private _VSFILECHANGEFLAGS fileChangeFlag;

        internal FileChangedOnDiskEventArgs(string fileName, uint id, _VSFILECHANGEFLAGS flag)
        {
            this.fileName = fileName;
            this.itemID = id;
            this.fileChangeFlag = flag;
        }

        /// <summary>
        /// The absolute path to the file on disk that was changed.
        /// </summary>
        internal string FileName
        {
            get { return this.fileName; }
        }

        /// <summary>
        /// The itemid of the hierachy node associated with the file.
        /// </summary>
        internal uint ItemID
        {
            get { return this.itemID; }
        }

        /// <summary>
        /// The change that was made to the file, e.g., VSFILECHG_Attr, VSFILECHG_Size, VSFILECHG_Time.
        /// </summary>
        internal _VSFILECHANGEFLAGS FileChangeFlag
        {
            get { return this.fileChangeFlag; }
        }
    }

    /// <summary>
    /// Event argument for ActiveConfigurationChanged event
    /// </summary>
    public class ActiveConfigurationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Held as passed; no null check is made.
        /// </summary>
        private IVsHierarchy hierarchy;

        internal ActiveConfigurationChangedEventArgs(IVsHierarchy hierarchy)
        {
            this.hierarchy = hierarchy;
        }

        /// <summary>
        /// A reference to the IVsHierarchy for this configuration change event
        /// </summary>
        internal IVsHierarchy Hierarchy
        {
            get
            {
                return this.hierarchy;
            }
        }
    }

    public class ProjectPropertyChangedArgs : EventArgs
    {
        private string propertyName;
        private string oldValue;
        private string newValue;

        /// <summary>
        /// Values are stored exactly as passed with no check, so either value can be null.
        /// </summary>
        internal ProjectPropertyChangedArgs(string propertyName, string oldValue, string newValue)
        {
            this.propertyName = propertyName;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <summary>
        /// The value of the property after the change
        /// </summary>
        public string NewValue
        {
            get { return this.newValue; }
        }

        /// <summary>
        /// The value of the property before the change
        /// </summary>
        public string OldValue
        {
            get { return this.oldValue; }
        }

        /// <summary>
        /// The name of the property that changed
        /// </summary>
        public string PropertyName
        {
            get { return this.propertyName; }
        }
    }
}
