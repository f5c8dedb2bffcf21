// Stand-in for the LAN DI counter module, a device that is not rebuilt here.
// DIModule <port> <channels>: listens on 127.0.0.1, keeps one pulse counter per channel and answers
// "RC <ch>" with the count, "CC <ch>" by clearing it with "OK", anything else with "ERR".
// Each line "n" on standard input is one pulse on DI channel n.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DIModule
{
    public class CDIModule
    {
        public uint[] counters;
        private TcpListener listener;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public CDIModule(int port, int channels)
        {
            counters = new uint[channels];
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream());
                writer.NewLine = "\n";
                writer.AutoFlush = true;
                string line;
                while ((line = reader.ReadLine()) != null)
                    writer.WriteLine(Answer(line));
            }
        }

        private string Answer(string line)
        {
            string[] parts = line.Split(' ');
            int ch;
            if (parts.Length != 2 || !int.TryParse(parts[1], out ch) || ch < 0 || ch >= counters.Length)
                return "ERR";
            lock (counters)
            {
                if (parts[0] == "RC")
                    return counters[ch].ToString();
                if (parts[0] == "CC")
                {
                    counters[ch] = 0;
                    return "OK";
                }
            }
            return "ERR";
        }

        public void Pulse(int ch)
        {
            lock (counters)
                counters[ch]++;
        }

        public static void Main(string[] args)
        {
            CDIModule module = new CDIModule(int.Parse(args[0]), int.Parse(args[1]));
            Console.WriteLine("DI module on 127.0.0.1:" + module.Port + ", " + args[1] + " channels; type a channel number to pulse it");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                int ch;
                if (int.TryParse(line.Trim(), out ch) && ch >= 0 && ch < module.counters.Length)
                    module.Pulse(ch);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
