// Stand-in for the BeanHopper server (not the real server): starts BeanHopperServer on the
// address given, with the settings file beside the program, and waits.
using System;
using System.IO;
using System.Threading;

namespace BeanHopperStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new BeanHopperServer();
            server.Start(args[0], Path.Combine(AppContext.BaseDirectory, "beanhopper.settings"));
            Console.WriteLine("BeanHopper stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
