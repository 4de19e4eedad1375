using System;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools{
 /// <summary>
 /// Content Descriptor for NavigationBar
 /// </summary>
 public class NavigBarContent
 {
  /// <summary>
  /// Stores the character range from and to next to the editor span.
  /// </summary>
  public string Name;
  public TextSpan TextSpan;
  public int nFrom;
  public int nTo;

  /// <summary>
  /// Setting NavigaionBar Content Class
  /// </summary>
  /// <param name="name">Name of the Sql Attribute</param>
  /// <param name="span">Textspan for the Attribute</param>
  public NavigBarContent(string name, TextSpan span, int from, int to)
  {
   Name = name;
   TextSpan = span;
   nFrom = from;
   nTo = to;
  }
 }
}
