// Stand-in for the Windows Workflow Foundation 4 runtime (System.Activities) under Mono: an activity
// with its in and out arguments, the context that holds their values and the host's extensions, and
// WorkflowInvoker, which runs one native activity with the given inputs and returns its outputs.
// Only the members the tools assembly's workflow steps and their tests call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Activities.Hosting;

[assembly: AssemblyVersion("4.0.0.0")]
[assembly: AssemblyFileVersion("4.0.0.0")]

namespace System.Activities
{
    public abstract class Activity
    {
        private string displayName;

        public string DisplayName
        {
            get { return this.displayName ?? this.GetType().Name; }
            set { this.displayName = value; }
        }
    }

    /// <summary>An activity that runs its own code against the runtime's context.</summary>
    public abstract class NativeActivity : Activity
    {
        protected abstract void Execute(NativeActivityContext context);

        internal void RunExecute(NativeActivityContext context)
        {
            this.Execute(context);
        }
    }

    /// <summary>The values of the running activity's arguments and the host's extensions.</summary>
    public class ActivityContext
    {
        internal readonly Dictionary<Argument, object> Values = new Dictionary<Argument, object>();
        internal readonly List<object> Extensions = new List<object>();

        internal ActivityContext()
        {
        }

        public T GetExtension<T>() where T : class
        {
            foreach (object extension in this.Extensions)
            {
                T found = extension as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class NativeActivityContext : ActivityContext
    {
        internal NativeActivityContext()
        {
        }
    }

    public abstract class Argument
    {
        internal object GetValue(ActivityContext context)
        {
            object value;
            return context.Values.TryGetValue(this, out value) ? value : null;
        }

        internal void SetValue(ActivityContext context, object value)
        {
            context.Values[this] = value;
        }
    }

    public sealed class InArgument<T> : Argument
    {
        public T Get(ActivityContext context)
        {
            object value = this.GetValue(context);
            return value == null ? default(T) : (T)value;
        }

        public void Set(ActivityContext context, T value)
        {
            this.SetValue(context, value);
        }
    }

    public sealed class OutArgument<T> : Argument
    {
        public T Get(ActivityContext context)
        {
            object value = this.GetValue(context);
            return value == null ? default(T) : (T)value;
        }

        public void Set(ActivityContext context, T value)
        {
            this.SetValue(context, value);
        }
    }

    /// <summary>
    /// Runs a native activity: its public In/OutArgument properties are bound by name to the inputs
    /// and read back as the outputs.
    /// </summary>
    public sealed class WorkflowInvoker
    {
        private readonly Activity workflow;
        private readonly WorkflowInstanceExtensionManager extensions = new WorkflowInstanceExtensionManager();

        public WorkflowInvoker(Activity workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            this.workflow = workflow;
        }

        public WorkflowInstanceExtensionManager Extensions
        {
            get { return this.extensions; }
        }

        public IDictionary<string, object> Invoke(IDictionary<string, object> inputs)
        {
            NativeActivity activity = this.workflow as NativeActivity;
            if (activity == null)
            {
                // The real WorkflowInvoker runs any Activity, including composed ones such as
                // Sequence or Flowchart, by scheduling its children. This stub runs only a
                // NativeActivity's own Execute and throws for everything else.
                throw new NotSupportedException("Only native activities are run by this runtime.");
            }
            NativeActivityContext context = new NativeActivityContext();
            context.Extensions.AddRange(this.extensions.Items);
            List<KeyValuePair<string, Argument>> outArguments = new List<KeyValuePair<string, Argument>>();
            foreach (PropertyInfo property in activity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(Argument).IsAssignableFrom(property.PropertyType) || !property.PropertyType.IsGenericType)
                {
                    continue;
                }
                Argument argument = (Argument)property.GetValue(activity, null);
                if (argument == null)
                {
                    argument = (Argument)Activator.CreateInstance(property.PropertyType);
                    property.SetValue(activity, argument, null);
                }
                Type definition = property.PropertyType.GetGenericTypeDefinition();
                object value;
                // Inputs are copied only into InArgument properties whose names match. An input
                // name that matches no property is silently ignored here, whereas the real runtime
                // rejects inputs that do not correspond to the root activity's arguments with an
                // ArgumentException.
                if (definition == typeof(InArgument<>) && inputs != null && inputs.TryGetValue(property.Name, out value))
                {
                    argument.SetValue(context, value);
                }
                else if (definition == typeof(OutArgument<>))
                {
                    outArguments.Add(new KeyValuePair<string, Argument>(property.Name, argument));
                }
            }
            activity.RunExecute(context);
            Dictionary<string, object> outputs = new Dictionary<string, object>();
            foreach (KeyValuePair<string, Argument> outArgument in outArguments)
            {
                outputs[outArgument.Key] = outArgument.Value.GetValue(context);
            }
            return outputs;
        }
    }
}

namespace System.Activities.Hosting
{
    /// <summary>The extensions the host hands the running workflow.</summary>
    public class WorkflowInstanceExtensionManager
    {
        internal readonly List<object> Items = new List<object>();

        public void Add(object singletonExtension)
        {
            this.Items.Add(singletonExtension);
        }
    }

    /// <summary>Named values the host hands the workflow (an extension).</summary>
    public class SymbolResolver : Dictionary<string, object>
    {
        public SymbolResolver()
        {
        }

        public new object this[string key]
        {
            get
            {
                object value;
                return this.TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }
}
