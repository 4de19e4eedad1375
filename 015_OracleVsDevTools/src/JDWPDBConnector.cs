/*
 * Links a JDWP virtual machine object to a connected socket through two background tasks. The
 * receiver task collects incoming bytes until a whole packet is buffered, then splits the buffer
 * into packets and queues each on the virtual machine as a reply or an event; a receive error or
 * zero-byte read posts a VM death event and ends the task. The sender task takes commands from the
 * virtual machine's command queue and writes each command's message to the socket.
 * StartSendReceiveThreads returns only after both tasks have begun running, and Terminate shuts
 * down and closes the socket.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class represents the object that implements the communication to the target VM
    /// </summary>
	public class JDWPDBConnector
	{
		private CancellationToken m_cancellationToken;
		private Socket m_connectedSocket;

        public JDWPDBConnector(CancellationToken cancellationToken, Socket connectedSocket)
		{
			m_cancellationToken = cancellationToken;
			m_connectedSocket = connectedSocket;
		}

    	internal void StartSendReceiveThreads(JDWPVirtualMachine virtualMachine)
		{
			ManualResetEvent startedMessageSenderThreadEvent = new ManualResetEvent(false);
			ManualResetEvent startedMessageReceiverThreadEvent = new ManualResetEvent(false);

			Task readSocket = new Task(() => MessageReceiverThreadProc(m_cancellationToken, m_connectedSocket, virtualMachine, startedMessageReceiverThreadEvent));
			readSocket.Start();

			Task writeSocket = new Task(() => MessageSenderThreadProc(m_cancellationToken, m_connectedSocket, virtualMachine, startedMessageSenderThreadEvent));
			writeSocket.Start();

			// Both events are set as the first step of each task procedure, so by this point both
			// procedures have begun running.
			startedMessageReceiverThreadEvent.WaitOne();
			startedMessageSenderThreadEvent.WaitOne();
		}

        internal void Terminate()
        {
            if (m_connectedSocket != null)
            {
                m_connectedSocket.Shutdown(SocketShutdown.Both);
                m_connectedSocket.Close();
            }
        }

		internal static void MessageReceiverThreadProc(CancellationToken cancelToken, Socket connectedSocket, JDWPVirtualMachine virtualMachine, ManualResetEvent startedMessageReceiverThreadEvent)
		{
			startedMessageReceiverThreadEvent.Set();
			List<byte> lstBytes = new List<byte>();
			byte[] bytes = null;
			int bytesRec = 0;
			int packetLength = 0;

			while(!cancelToken.IsCancellationRequested && connectedSocket.Connected)
			{
                bytes = new byte[1024];

                try
                {
				    // Any exception from Receive is handled like a closed connection, by treating
				    // it as zero bytes read.
				    bytesRec = connectedSocket.Receive(bytes);
                }
                catch
                {
                    bytesRec = 0;
                }

                if (bytesRec == 0)
                {
                    // connection is closed
                    virtualMachine.AddVMDeathToEventQueue();
                    return;
                }

                // Trims the 1024-byte buffer to the bytes actually received, so unused trailing
                // zeros never enter the pending stream.
                System.Array.Resize(ref bytes, bytesRec);
                lstBytes.AddRange(bytes);

                // packetLength holds the size of the packet at the head of the buffer; 0 means it
                // is not yet known, and it is asked for again after every receive until
                // GetPacketSize returns a nonzero size.
                if(packetLength == 0)
                {
		    		packetLength = JDWPMessageReader.GetPacketSize(lstBytes);			
    			}

                // Example: a 30-byte packet arriving as 20 bytes and then 15 bytes waits after the
                // first read; after the second, 35 >= 30, so the packet is processed, and the 5
                // extra bytes stay buffered for the next packet.
                if (packetLength > 0 && packetLength <= lstBytes.Count)
                {
					ProcessRecievedBytes(lstBytes, virtualMachine);
                    packetLength = 0;
                }
			}
		}


		internal static void MessageSenderThreadProc(CancellationToken cancelToken, Socket connectedSocket, JDWPVirtualMachine virtualMachine, ManualResetEvent startedMessageSenderThreadEvent)
		{
			startedMessageSenderThreadEvent.Set();
			BlockingCollection<JDWPCommand> jdwpCommandQueue = virtualMachine.JDWPCommandsQueue;

			try
			{
				while(!jdwpCommandQueue.IsCompleted &&
						!cancelToken.IsCancellationRequested &&
						connectedSocket.Connected)
				{
					// Take blocks until a command is queued, and cancelling the token makes it
					// throw OperationCanceledException, which is caught below.
					JDWPCommand jdwpCommand = jdwpCommandQueue.Take(cancelToken);
					
                    if(jdwpCommand != null)
					{
						connectedSocket.Send(jdwpCommand.GetCommandMessage());
					}
				}
			}
			// when the sender thread is terminated by user, catching the exception in this mode is ok
			catch(System.OperationCanceledException)
			{}
		}

		/// <summary>
		/// Removes as many whole packets as the buffer holds from the front of the list, and leaves
		/// an unknown-size or incomplete tail in place for later reads.
		/// </summary>
		private static void ProcessRecievedBytes(List<byte> lstBytes, JDWPVirtualMachine virtualMachine)
		{
			int packetLength = 0;
			
			while(lstBytes.Count > 0)
			{
				packetLength = JDWPMessageReader.GetPacketSize(lstBytes);

				if(packetLength == 0)
				{
					break;
				}
				else if(packetLength > lstBytes.Count)
				{
					// The incomplete packet's bytes stay in lstBytes and are completed by later
					// receives.
					return;
				}

				byte[] bytes = new byte[packetLength];
				lstBytes.CopyTo(0, bytes, 0, packetLength);
				lstBytes.RemoveRange(0, packetLength);

				// Replies are routed to the reply queue, and every other packet is treated as an
				// event.
				if(JDWPUtils.IsReplyMessage(bytes))
				{
					virtualMachine.AddToReplyQueue(bytes);
				}
				else
				{
					virtualMachine.AddToEventQueue(bytes);
				}
			}
		}
    	}
}
