// Lets the tests reach the query window's internal statement splitter.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VsDevTools.Tests")]
