/*
 * The same version list in two namespaces: VSVersionNone is 0, then VSVersion7 counts up to
 * VSVersion10 at 4.
 */
namespace Oracle.VsDevTools.DDEX
	{
    public enum RunningVSVersion
        {
        VSVersionNone = 0,
        VSVersion7,
        VSVersion8,
        VSVersion9,
        VSVersion10,
        }
	}

namespace Oracle.VsDevTools.DDEX2
	{
    internal enum RunningVSVersion
        {
        VSVersionNone = 0,
        VSVersion7,
        VSVersion8,
        VSVersion9,
        VSVersion10,
        }
	}
