/*
 * Declares three identical internal attribute classes, one per namespace, each usable several
 * times on one assembly.
 */
using System;

namespace vc.cppcli.attributes.d
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
  internal class CppInlineNamespaceAttribute : Attribute
  {
    /// <summary>
    /// The name survives only as the constructor argument recorded in assembly metadata; the body
    /// stores nothing.
    /// </summary>
    public CppInlineNamespaceAttribute(string name) {}
  }
}
namespace vc.cppcli.attributes.l
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
  internal class CppInlineNamespaceAttribute : Attribute
  {
    public CppInlineNamespaceAttribute(string name) {}
  }
}
namespace vc.cppcli.attributes.c
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
  internal class CppInlineNamespaceAttribute : Attribute
  {
    public CppInlineNamespaceAttribute(string name) {}
  }
}
