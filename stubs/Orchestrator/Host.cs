// Stand-in for the runbook designer and runbook server side of Orchestrator: plain classes that record what an
// activity declares at design time and carry the values it is given and publishes at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SystemCenter.Orchestrator.Integration
{
    /// <summary>
    /// A value as the runbook hands it over: text, converted on request.
    /// </summary>
    public class RuntimeValue : IRuntimeValue
    {
        private readonly string m_text;

        public RuntimeValue(string text)
        {
            m_text = text;
        }

        public string AsString()
        {
            return m_text;
        }

        public int AsInt32()
        {
            return int.Parse(m_text, CultureInfo.InvariantCulture);
        }

        public bool AsBoolean()
        {
            return bool.Parse(m_text);
        }

        public DateTime AsDateTime()
        {
            return DateTime.Parse(m_text, CultureInfo.InvariantCulture);
        }

        public object As(Type type)
        {
            if (type == typeof(string))
            {
                return m_text;
            }
            if (type == typeof(DateTime))
            {
                return AsDateTime();
            }
            if (type == typeof(Guid))
            {
                return new Guid(m_text);
            }
            return Convert.ChangeType(m_text, type, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    public class InputCollection : IInputCollection
    {
        private readonly Dictionary<string, IRuntimeValue> m_values = new Dictionary<string, IRuntimeValue>();

        public void Add(string name, string value)
        {
            m_values[name] = new RuntimeValue(value);
        }

        public bool Contains(string name)
        {
            return m_values.ContainsKey(name);
        }

        public IRuntimeValue this[string name]
        {
            get { return m_values[name]; }
        }

        public IEnumerator<KeyValuePair<string, IRuntimeValue>> GetEnumerator()
        {
            return m_values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class FilterCriteria : IFilterCriteria
    {
        public FilterCriteria(string name, Relation relation, string value)
        {
            Name = name;
            Relation = relation;
            Value = new RuntimeValue(value);
        }

        public string Name { get; private set; }

        public Relation Relation { get; private set; }

        public IRuntimeValue Value { get; private set; }
    }

    public class FilterCollection : List<IFilterCriteria>, IFilterCollection
    {
        public void Add(string name, Relation relation, string value)
        {
            Add(new FilterCriteria(name, relation, value));
        }
    }

    public class ActivityRequest : IActivityRequest
    {
        public ActivityRequest()
        {
            Inputs = new InputCollection();
            Filters = new FilterCollection();
        }

        public InputCollection Inputs { get; private set; }

        public FilterCollection Filters { get; private set; }

        IInputCollection IActivityRequest.Inputs
        {
            get { return Inputs; }
        }

        IFilterCollection IActivityRequest.Filters
        {
            get { return Filters; }
        }
    }

    public class RedesignRequest : IRedesignRequest
    {
        public RedesignRequest()
        {
            RedesignInputs = new InputCollection();
        }

        public InputCollection RedesignInputs { get; private set; }

        IInputCollection IRedesignRequest.RedesignInputs
        {
            get { return RedesignInputs; }
        }
    }

    /// <summary>
    /// Keeps what an activity publishes and logs during one run.
    /// </summary>
    public class ActivityResponse : IActivityResponse
    {
        public readonly Dictionary<string, object> Published = new Dictionary<string, object>();
        public readonly List<IDictionary> Records = new List<IDictionary>();
        public readonly List<string> Messages = new List<string>();

        public void Publish(string name, object value)
        {
            Published[name] = value;
        }

        public void Publish(IDictionary record)
        {
            Records.Add(record);
        }

        /// <summary>
        /// A runbook server writes these messages to its activity log and raises the Report calls
        /// as Orchestrator events. This stub does neither: each call only appends one line to
        /// Messages, with its kind as a prefix such as "Error event: " before the summary and
        /// details.
        /// </summary>
        public void LogInfoMessage(string message)
        {
            Messages.Add("Info: " + message);
        }

        public void LogWarningMessage(string message)
        {
            Messages.Add("Warning: " + message);
        }

        public void LogErrorMessage(string message)
        {
            Messages.Add("Error: " + message);
        }

        public void ReportInfoEvent(string summary, string details)
        {
            Messages.Add("Info event: " + summary + ": " + details);
        }

        public void ReportWarningEvent(string summary, string details)
        {
            Messages.Add("Warning event: " + summary + ": " + details);
        }

        public void ReportErrorEvent(string summary, string details)
        {
            Messages.Add("Error event: " + summary + ": " + details);
        }
    }

    /// <summary>
    /// Records the inputs, filters and outputs an activity declares, in the order declared.
    /// </summary>
    public class ActivityDesigner : IActivityDesigner
    {
        public readonly List<DesignedInput> Inputs = new List<DesignedInput>();
        public readonly List<DesignedFilter> Filters = new List<DesignedFilter>();
        public readonly List<DesignedOutput> Outputs = new List<DesignedOutput>();

        public IActivityInput AddInput(string name)
        {
            var input = new DesignedInput(name);
            Inputs.Add(input);
            return input;
        }

        public IActivityFilter AddFilter(string name)
        {
            var filter = new DesignedFilter(name);
            Filters.Add(filter);
            return filter;
        }

        public IActivityOutput AddOutput(string name)
        {
            var output = new DesignedOutput(name);
            Outputs.Add(output);
            return output;
        }
    }

    public class DesignedInput : IActivityInput
    {
        public DesignedInput(string name)
        {
            Name = name;
            Required = true;
            Browser = "Text";
        }

        public string Name { get; private set; }
        public object DefaultValue { get; private set; }
        public List<string> ListValues { get; private set; }
        public bool Redesign { get; private set; }
        public bool Required { get; private set; }
        public string Browser { get; private set; }

        public IActivityInput WithDefaultValue(object value)
        {
            DefaultValue = value;
            return this;
        }

        public IActivityInput WithListBrowser(IEnumerable<string> values)
        {
            ListValues = new List<string>(values);
            Browser = "List";
            return this;
        }

        public IActivityInput WithRedesign()
        {
            Redesign = true;
            return this;
        }

        public IActivityInput NotRequired()
        {
            Required = false;
            return this;
        }

        public IActivityInput WithBooleanBrowser()
        {
            Browser = "Boolean";
            return this;
        }

        public IActivityInput WithDateTimeBrowser()
        {
            Browser = "DateTime";
            return this;
        }
    }

    public class DesignedFilter : IActivityFilter
    {
        public DesignedFilter(string name)
        {
            Name = name;
            Browser = "Text";
        }

        public string Name { get; private set; }
        public Relation Relations { get; private set; }
        public string Browser { get; private set; }

        public IActivityFilter WithRelations(Relation relations)
        {
            Relations = relations;
            return this;
        }

        public IActivityFilter WithBooleanBrowser()
        {
            Browser = "Boolean";
            return this;
        }

        public IActivityFilter WithDateTimeBrowser()
        {
            Browser = "DateTime";
            return this;
        }
    }

    public class DesignedOutput : IActivityOutput
    {
        public DesignedOutput(string name)
        {
            Name = name;
            Type = "String";
        }

        public string Name { get; private set; }
        public string Type { get; private set; }

        public IActivityOutput AsString()
        {
            Type = "String";
            return this;
        }

        public IActivityOutput AsNumber()
        {
            Type = "Number";
            return this;
        }

        public IActivityOutput AsDateTime()
        {
            Type = "DateTime";
            return this;
        }
    }
}
