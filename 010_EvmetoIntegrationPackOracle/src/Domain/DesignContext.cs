/*
 * Wraps the Orchestrator designer that defines or redefines an activity's inputs, filters and
 * outputs. Values the user has already entered come from the optional input collection supplied at
 * redesign. Without that collection every lookup returns null, so every Has check is false and
 * inputs get a null default. The browser methods add a table, view or procedure selector with a
 * list of names and apply WithRedesign to it. The column and parameter helpers add one input,
 * filter or output per item, typed by its OracleDbType.
 */
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class DesignContext
    {
        private readonly IActivityDesigner _designer;
        private readonly IInputCollection _inputs;

        public DesignContext(IActivityDesigner designer, IInputCollection inputs)
        {
            _designer = designer;
            _inputs = inputs;
        }

        /// <summary>
        /// Leaves _inputs null, so every value lookup through this context returns null.
        /// </summary>
        public DesignContext(IActivityDesigner designer)
        {
            _designer = designer;
        }

        public string TableName
        {
            get
            {
                return GetValue("Table Name");
            }
        }

        public string TableOrViewName
        {
            get
            {
                return GetValue("Table/View Name");
            }
        }

        public string ProcedureName
        {
            get
            {
                return GetValue("Procedure Name");
            }
        }

        public bool HasTableName
        {
            get
            {
                return HasValidInput("Table Name");
            }
        }

        public bool HasTableOrViewName
        {
            get
            {
                return HasValidInput("Table/View Name");
            }
        }

        public bool HasProcedureName
        {
            get
            {
                return HasValidInput("Procedure Name");
            }
        }

        /// <summary>
        /// An empty string counts as missing, the same as an absent input.
        /// </summary>
        public bool HasValidInput(string name)
        {
            return !string.IsNullOrEmpty(GetValue(name));
        }

        public void AddTableBrowser(IEnumerable<string> names)
        {
            var input = AddInput("Table Name");
            input.WithListBrowser(names);
            input.WithRedesign();
        }

        public void AddTableViewBrowser(IEnumerable<string> names)
        {
            var input = AddInput("Table/View Name");
            input.WithListBrowser(names);
            input.WithRedesign();
        }

        public void AddProcedureBrowser(IEnumerable<string> names)
        {
            var input = AddInput("Procedure Name");
            input.WithListBrowser(names);
            input.WithRedesign();
        }

        public IActivityInput AddInput(string name)
        {
            var input = _designer.AddInput(name);
            // Reuses any value already entered under the same name as the default, so a redesign
            // keeps the user's earlier choice.
            input.WithDefaultValue(GetValue(name));
            return input;
        }

        public void AddOptionalInputs(IEnumerable<ColumnInfo> columns)
        {
            foreach (var column in columns)
            {
                // Column inputs added here are marked not required, while AddRequiredInputs leaves
                // the designer's own requirement in place.
                AddInput(column).NotRequired();
            }
        }

        public void AddInputs(IEnumerable<ParameterInfo> parameters)
        {
            foreach (var parameter in parameters)
            {
                AddInput(parameter);
            }
        }

        private string GetValue(string name)
        {
            if ((_inputs != null) && _inputs.Contains(name))
            {
                // A name that is not in the collection yields null instead of throwing.
                return _inputs[name].AsString();
            }
            return null;
        }

        public void AddRequiredInputs(IEnumerable<ColumnInfo> columns)
        {
            foreach (var column in columns)
            {
                AddInput(column);
            }
        }

        public IActivityInput AddInput(ColumnInfo column)
        {
            var input = _designer.AddInput(column.ColumnName);
            input.WithDefaultValue(GetValue(column.ColumnName));
            input.WithTypeBrowser(column.OracleDbType);
            return input;
        }

        /// <summary>
        /// The input is shown under the name without its leading '@' characters, and its default is
        /// looked up under that same name.
        /// </summary>
        public IActivityInput AddInput(ParameterInfo parameter)
        {
            // For example, a parameter named @ID becomes the input ID. A name with no leading '@'
            // passes through unchanged.
            var input = _designer.AddInput(Strings.RemoveLeadingAmpersand(parameter.Name));
            input.WithDefaultValue(GetValue(Strings.RemoveLeadingAmpersand(parameter.Name)));
            input.WithTypeBrowser(parameter.ProviderType);
            return input;
        }

        public void AddFilters(IEnumerable<ColumnInfo> columns)
        {
            foreach (var column in columns)
            {
                AddFilter(column);
            }
        }

        public void AddFilter(ColumnInfo column)
        {
            var filter = _designer.AddFilter(column.ColumnName);
            // Both the filter relations and the value browser are chosen from the column's
            // OracleDbType.
            filter.WithTypeRelations(column.OracleDbType);
            filter.WithTypeBrowser(column.OracleDbType);
        }

        public void AddOutputs(IEnumerable<ColumnInfo> columns)
        {
            foreach (var column in columns)
            {
                AddOutput(column);
            }
        }

        public void AddOutputs(IEnumerable<ParameterInfo> parameters)
        {
            foreach (var parameter in parameters)
            {
                AddOutput(parameter);
            }
        }

        public void AddOutput(ColumnInfo column)
        {
            _designer.AddOutput(column.ColumnName).WithType(column.OracleDbType);
        }

        public void AddOutput(ParameterInfo parameter)
        {
            // Output names drop leading '@' the same way inputs do, so
            // ExecuteContext.PublishParameters publishes under the names declared here.
            _designer.AddOutput(Strings.RemoveLeadingAmpersand(parameter.Name)).WithType(parameter.ProviderType);
        }
    }
}
