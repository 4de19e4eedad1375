/*
 * Module kinds marked as flags; ConsoleApplication is 0 and so the default.
 */
using System;

namespace Microsoft.VisualStudio.Project
{
	[Flags]
	public enum ModuleKindFlags
	{
		ConsoleApplication = 0,
		WindowsApplication = 1,
		DynamicallyLinkedLibrary = 2,
		ManifestResourceFile = 3,
		UnmanagedDynamicallyLinkedLibrary = 4
	}
}
