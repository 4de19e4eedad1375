// Stand-in for the Orchestrator Integration SDK interfaces an activity is designed and run through (called
// members only).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.SystemCenter.Orchestrator.Integration
{
    /// <summary>
    /// The relations a filter offers. The combined values are the sets offered for text and ordered types.
    /// </summary>
    [Flags]
    public enum Relation
    {
        NotSupported = 0,
        EqualTo = 0x1,
        DoesNotEqual = 0x2,
        LessThan = 0x4,
        LessThanOrEqualTo = 0x8,
        GreaterThan = 0x10,
        GreaterThanOrEqualTo = 0x20,
        Matches = 0x40,
        DoesNotMatch = 0x80,
        StartsWith = 0x100,
        EndsWith = 0x200,
        Contains = 0x400,
        DoesNotContain = 0x800,
        Update = EqualTo | DoesNotEqual | LessThan | LessThanOrEqualTo | GreaterThan | GreaterThanOrEqualTo,
        Any = Update | Matches | DoesNotMatch | StartsWith | EndsWith | Contains | DoesNotContain
    }

    public interface IActivity
    {
        void Design(IActivityDesigner designer);

        void Execute(IActivityRequest request, IActivityResponse response);
    }

    public interface IActivityWithRedesign : IActivity
    {
        void Redesign(IActivityDesigner designer, IRedesignRequest request);
    }

    public interface IActivityDesigner
    {
        IActivityInput AddInput(string name);

        IActivityFilter AddFilter(string name);

        IActivityOutput AddOutput(string name);
    }

    public interface IActivityInput
    {
        IActivityInput WithDefaultValue(object value);

        IActivityInput WithListBrowser(IEnumerable<string> values);

        IActivityInput WithRedesign();

        IActivityInput NotRequired();

        IActivityInput WithBooleanBrowser();

        IActivityInput WithDateTimeBrowser();
    }

    public interface IActivityFilter
    {
        IActivityFilter WithRelations(Relation relations);

        IActivityFilter WithBooleanBrowser();

        IActivityFilter WithDateTimeBrowser();
    }

    public interface IActivityOutput
    {
        IActivityOutput AsString();

        IActivityOutput AsNumber();

        IActivityOutput AsDateTime();
    }

    public interface IRuntimeValue
    {
        string AsString();

        int AsInt32();

        bool AsBoolean();

        DateTime AsDateTime();

        object As(Type type);
    }

    public interface IInputCollection : IEnumerable<KeyValuePair<string, IRuntimeValue>>
    {
        bool Contains(string name);

        IRuntimeValue this[string name] { get; }
    }

    public interface IFilterCriteria
    {
        string Name { get; }

        Relation Relation { get; }

        IRuntimeValue Value { get; }
    }

    public interface IFilterCollection : IEnumerable<IFilterCriteria>
    {
    }

    public interface IActivityRequest
    {
        IInputCollection Inputs { get; }

        IFilterCollection Filters { get; }
    }

    public interface IRedesignRequest
    {
        IInputCollection RedesignInputs { get; }
    }

    public interface IActivityResponse
    {
        void Publish(string name, object value);

        void Publish(IDictionary record);

        void LogInfoMessage(string message);

        void LogWarningMessage(string message);

        void LogErrorMessage(string message);

        void ReportInfoEvent(string summary, string details);

        void ReportWarningEvent(string summary, string details);

        void ReportErrorEvent(string summary, string details);
    }
}
