// Starts the RTU stand-in (RtuServer) on 127.0.0.1: RtuStub.exe [port], 10001 by default, the
// program's default TCP port.
using System;

namespace RtuStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 10001;
            using (RtuServer server = new RtuServer(port))
            {
                server.Start();
                Console.WriteLine("RTU stand-in listening on 127.0.0.1:{0}; press Enter to stop.", server.Port);
                Console.ReadLine();
            }
        }
    }
}
