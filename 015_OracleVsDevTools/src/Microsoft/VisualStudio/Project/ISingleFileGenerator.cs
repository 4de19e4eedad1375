/*
 * Single-method interface that runs a generator for a given document string.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project {
    public interface ISingleFileGenerator {
        void RunGenerator(string document);
    }
}
