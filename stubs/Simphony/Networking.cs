// Stand-in for the host's (Micros Simphony) networking API: messages, the network service interface the
// host loads add-on services through, and the client side Networking that delivers a message to the
// service registered for its command. Only the members Oracle.GDPR calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace Micros.PosCore.Extensibility.Networking
{
    public class NetworkMessage
    {
        public string Application { get; set; }
        public string Address { get; set; }
        public string Command { get; set; }
        public string DataAsUnicode { get; set; }
    }

    /// <summary>The answer a network service gives to one message.</summary>
    public class ApplicationResponse
    {
        public bool Success { get; set; }
        public string ErrorText { get; set; }
    }

    /// <summary>The result of Networking.Send as the sending side sees it.</summary>
    public class NetworkResponse
    {
        public bool IsSuccess { get; set; }
        public string ErrorText { get; set; }
    }

    /// <summary>A service the host loads on the check and posting side and hands the messages it can handle.</summary>
    public interface INetworkService : IDisposable
    {
        bool Initialize(ExtensionApplicationService host);
        bool CanHandleCommand(string command);
        ApplicationResponse ProcessMessage(NetworkMessage message);
    }

    /// <summary>What the host gives a network service: its log.</summary>
    public class ExtensionApplicationService
    {
        private readonly TextWriter m_log;

        public ExtensionApplicationService(TextWriter log)
        {
            m_log = log;
        }

        public void Log(string text)
        {
            m_log.WriteLine(text);
        }
    }

    public class AddressGenerator
    {
        /// <summary>The check and posting service's address: SIMPHONY_CAPS_ADDRESS, else this machine.</summary>
        public string FromCheckandPosting()
        {
            return Environment.GetEnvironmentVariable("SIMPHONY_CAPS_ADDRESS") ?? "localhost";
        }
    }

    /// <summary>
    /// Delivers a message to the network service registered at its address that can handle its command,
    /// as the host's message transport does.
    /// </summary>
    public class Networking
    {
        private readonly Dictionary<string, List<INetworkService>> m_services = new Dictionary<string, List<INetworkService>>();

        public AddressGenerator AddressGenerator { get; } = new AddressGenerator();

        /// <summary>When set, each message sent is written here.</summary>
        public TextWriter Trace { get; set; }

        /// <summary>Makes a service (initialized by the host) reachable at an address.</summary>
        public void Register(string address, INetworkService service)
        {
            List<INetworkService> services;
            if (!m_services.TryGetValue(address, out services))
                m_services[address] = services = new List<INetworkService>();
            services.Add(service);
        }

        public NetworkResponse Send(NetworkMessage message)
        {
            if (Trace != null)
                Trace.WriteLine("-> " + message.Address + " " + message.Application + " " + message.Command + " " + message.DataAsUnicode);
            List<INetworkService> services;
            if (message.Address == null || !m_services.TryGetValue(message.Address, out services))
                return new NetworkResponse { IsSuccess = false, ErrorText = "No service reachable at address [" + message.Address + "]" };
            foreach (var service in services)
            {
                if (!service.CanHandleCommand(message.Command))
                    continue;
                var response = service.ProcessMessage(message);
                return new NetworkResponse { IsSuccess = response.Success, ErrorText = response.ErrorText };
            }
            return new NetworkResponse { IsSuccess = false, ErrorText = "No service handles command [" + message.Command + "]" };
        }
    }
}
