/*
 * Run-time counterpart of DesignContext. It reads the chosen table, view or procedure name and the
 * other inputs and filters from the Orchestrator request, and publishes results to the response.
 * Input names match those added at design time. Parameter outputs drop leading '@' in the same
 * way, so the published names line up with the outputs declared during design.
 */
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public class ExecuteContext
    {
        private readonly IActivityRequest _request;
        private readonly IActivityResponse _response;

        public ExecuteContext(IActivityRequest request, IActivityResponse response)
        {
            _request = request;
            _response = response;
        }

        public string TableName
        {
            get
            {
                // Unlike TableOrViewName, there is no Contains check here, so the input must exist
                // in the request.
                return Inputs["Table Name"].AsString();
            }
        }

        public string TableOrViewName
        {
            get
            {
                // Falls back to the Table Name input for activities whose design added only the
                // table browser.
                if (Inputs.Contains("Table/View Name"))
                {
                    return Inputs["Table/View Name"].AsString();
                }
                return Inputs["Table Name"].AsString();
            }
        }

        public string ProcedureName
        {
            get
            {
                return Inputs["Procedure Name"].AsString();
            }
        }

        public IInputCollection Inputs
        {
            get
            {
                return _request.Inputs;
            }
        }

        public IFilterCollection Filters
        {
            get
            {
                return _request.Filters;
            }
        }

        public IActivityLogger CreateLogger()
        {
            return new ActivityLogger("Oracle", _response);
        }

        public bool IsNotDefined(string name)
        {
            return !IsDefined(name);
        }

        public bool IsDefined(string name)
        {
            return Inputs.IsDefined(name);
        }

        public void Publish(string name, object value)
        {
            _response.Publish(name, value);
        }

        /// <summary>
        /// The sequence is enumerated once and each dictionary is published as one record. The
        /// return value is the number sent, so three rows give 3, which suits PublishRecordCount.
        /// </summary>
        public int Publish(IEnumerable<IDictionary> records)
        {
            var result = 0;
            foreach (var item in records)
            {
                Publish(item);
                ++result;
            }
            return result;
        }

        public void Publish(IDictionary record)
        {
            _response.Publish(record);
        }

        public void PublishParameters(IEnumerable<DbParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                // Every parameter passed in is published, whatever its direction, with the value
                // the parameter holds.
                _response.Publish(Strings.RemoveLeadingAmpersand(parameter.ParameterName), parameter.Value);
            }
        }

        public void PublishRecordCount(int value)
        {
            _response.Publish("Record Count", value);
        }
    }
}
