using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The package's option pages as the host registers them (the keys Visual Studio's setup writes
    // from the package's ProvideOptionPage attributes). Opening a page creates its DialogPage, which
    // needs WPF: not under Mono.
    public class OptionPageTests
    {
        // The host's registry: every value written, under its full key path.
        class Registry : RegistrationAttribute.RegistrationContext
        {
            internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public override string CodeBase { get { return null; } }
            public override string ComponentPath { get { return null; } }
            public override Type ComponentType { get { return typeof(OracleVSGPkg); } }
            public override string InprocServerPath { get { return null; } }
            public override RegistrationMethod RegistrationMethod { get { return RegistrationMethod.Default; } }
            public override System.IO.TextWriter Log { get { return System.IO.TextWriter.Null; } }
            public override string RootFolder { get { return null; } }
            public override RegistrationAttribute.Key CreateKey(string name) { return new Key(this, name); }
            public override string EscapePath(string str) { return str; }
            public override void RemoveKey(string name) { }
            public override void RemoveKeyIfEmpty(string name) { }
            public override void RemoveValue(string keyname, string valuename) { }
        }

        class Key : RegistrationAttribute.Key
        {
            readonly Registry m_registry;
            readonly string m_name;
            internal Key(Registry registry, string name) { m_registry = registry; m_name = name; }
            public override void Close() { }
            public override RegistrationAttribute.Key CreateSubkey(string name) { return new Key(m_registry, m_name + "\\" + name); }
            public override void SetValue(string name, object value) { m_registry.Values[m_name + "\\" + name] = value; }
        }

        // Each page is registered under its category for the package, with its page type's GUID
        // (the PL/SQL debugging page under the id the package keeps for it).
        [Fact]
        public void Package_registers_its_option_pages_with_the_host()
        {
            Registry registry = new Registry();
            foreach (ProvideOptionPageAttribute page in typeof(OracleVSGPkg).GetCustomAttributes(typeof(ProvideOptionPageAttribute), false))
                page.Register(registry);

            string package = typeof(OracleVSGPkg).GUID.ToString("B");
            Assert.Equal(OracleRESSat.guidPLSQLToolsOptionPage.ToString("B"), registry.Values[@"ToolsOptionsPages\Oracle Developer Tools\PL/SQL Debugging\Page"]);
            Assert.Equal(package, registry.Values[@"ToolsOptionsPages\Oracle Developer Tools\Query Window\Package"]);
            Assert.Equal(package, registry.Values[@"ToolsOptionsPages\Schema Compare\Object Types\Package"]);
            Assert.Equal(8, new List<string>(registry.Values.Keys).FindAll(k => k.StartsWith("ToolsOptionsPages") && k.EndsWith("\\Page")).Count);
        }
    }
}
