// Stand-in for the Orchestrator Integration SDK attributes that mark activities, their inputs, outputs and
// configuration data (called members only).
using System;

namespace Microsoft.SystemCenter.Orchestrator.Integration
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ActivityAttribute(string name)
        {
            Name = name;
            ShowFilters = true;
            ShowInputs = true;
        }

        public string Name { get; private set; }

        public bool ShowFilters { get; set; }

        public bool ShowInputs { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityMonitorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityDataAttribute : Attribute
    {
        public ActivityDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ActivityConfigurationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ActivityInputAttribute : Attribute
    {
        public ActivityInputAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public object Default { get; set; }

        public bool PasswordProtected { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ActivityOutputAttribute : Attribute
    {
        public ActivityOutputAttribute()
        {
        }

        public ActivityOutputAttribute(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }
    }
}
