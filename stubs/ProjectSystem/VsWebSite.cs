// Stand-in for the web site project automation of Visual Studio (VsWebSite.Interop, not served):
// the members the data adapter wizard calls when it adds a generated file to a web site's code
// folder. Only a running Visual Studio hands out objects of these interfaces.
using System.Collections;

namespace VsWebSite
{
    /// <summary>The automation object (Project.Object) of a web site project.</summary>
    public interface VSWebSite
    {
        CodeFolders CodeFolders { get; }
        void WaitUntilReady();
    }

    /// <summary>The code folders (App_Code ...) of a web site.</summary>
    public interface CodeFolders : IEnumerable
    {
        EnvDTE.ProjectItem Add(string folderName);
    }

    /// <summary>One code folder of a web site.</summary>
    public interface CodeFolder
    {
        EnvDTE.ProjectItem ProjectItem { get; }
    }
}
