// Starts the stand-in for the tally station: Tl1Station.exe [address] [name]; it answers until
// standard input closes.
namespace Lanvalor.TL1_Station
{
    using System;
    using System.Net;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.2");
            var name = args.Length > 1 ? args[1] : "TL1 Station";
            using (new Tl1Station(address, name))
            {
                Console.WriteLine("Tl1Station '{0}' answers on {1}; close standard input to stop.", name, address);
                Console.In.ReadToEnd();
            }
        }
    }
}
