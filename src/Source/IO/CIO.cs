/*
 * Keeps a newline-delimited TCP connection to one module and trades one command line for one reply
 * line over it. The first SendCmd call connects, and later calls reuse the same reader and writer.
 * Any exception, including the module closing the stream, closes and drops the client and is
 * rethrown, so the next call reconnects from scratch.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace LANNOTRA
{
    public class CModule
    {
        public int diCh = 0;
    }

    // One LAN I/O module at a host and port; the TCP connection opens on first use.
    public class CIO
    {
        public CModule module = new CModule();

        private string host;
        private int port;
        private TcpClient client = null;
        private StreamReader reader = null;
        private StreamWriter writer = null;

        public CIO(string host, int port, int diCh)
        {
            this.host = host;
            this.port = port;
            module.diCh = diCh;
        }

        // Sends one command line and returns the module's reply line.
        public string SendCmd(string cmd)
        {
            try
            {
                if (client == null)
                {
                    client = new TcpClient(host, port);
                    reader = new StreamReader(client.GetStream());
                    writer = new StreamWriter(client.GetStream());
                    writer.NewLine = "\n";
                    // The "\n" ending matches the module, and AutoFlush pushes each command out
                    // before ReadLine blocks for its reply.
                    writer.AutoFlush = true;
                }
                writer.WriteLine(cmd);
                string reply = reader.ReadLine();
                // ReadLine returns null at end of stream.
                if (reply == null)
                    throw new IOException("Module closed the connection");
                return reply;
            }
            catch (Exception)
            {
                if (client != null)
                    client.Close();
                client = null;
                throw;
            }
        }
    }
}
