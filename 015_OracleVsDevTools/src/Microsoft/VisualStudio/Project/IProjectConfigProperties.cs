/*
 * COM-visible interface with a fixed GUID exposing one read/write OutputPath string.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project {
    [ComVisible(true)]
    [Guid("21f73a8f-91d7-4085-9d4f-c48ee235ee5b")]
    public interface IProjectConfigProperties {
        string OutputPath { get; set; }
    }
}
