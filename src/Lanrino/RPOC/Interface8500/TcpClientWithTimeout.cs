using System;
using System.Net.Sockets;

namespace Lanrino.RPOC.Interface8500 {
    /// <summary>
    /// Opens a TcpClient, giving up when the connection is not made within the timeout.
    /// </summary>
    public class TcpClientWithTimeout {
        private string m_host;
        private int m_port;
        private int m_timeoutMs;

        public TcpClientWithTimeout(string host, int port, int timeoutMs) {
            m_host = host;
            m_port = port;
            m_timeoutMs = timeoutMs;
        }

        /// <summary>
        /// Returns the connected client, or throws the connect error, or a TimeoutException when
        /// the timeout runs out first.
        /// </summary>
        public TcpClient Connect() {
            TcpClient client = new TcpClient();
            try {
                IAsyncResult pending = client.BeginConnect(m_host, m_port, null, null);
                if (!pending.AsyncWaitHandle.WaitOne(m_timeoutMs)) {
                    throw new TimeoutException(string.Format("Failed to connect to {0}:{1} within {2} ms.", m_host, m_port, m_timeoutMs));
                }
                client.EndConnect(pending);
                return client;
            } catch {
                client.Close();
                throw;
            }
        }
    }
}
