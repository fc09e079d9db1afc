// Stand-in for the RFID reader hardware: the command that starts it.
using System;
using System.IO;
using System.Threading;

namespace ReaderDevice
{
    static class Program
    {
        /// <summary>
        /// ReaderDevice PROTOCOL listen PORT | dial HOST:PORT | serial DEVICE
        /// ... search UDPPORT: also answers network searches on UDP 127.0.0.1:UDPPORT (Discovery.cs).
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: ReaderDevice PROTOCOL listen PORT | dial HOST:PORT | serial DEVICE");
                return 2;
            }
            Device device = new Device(args[0]);
            switch (args[1])
            {
                case "listen":
                    Console.WriteLine(args[0] + " reader listening on 127.0.0.1:" + device.Listen(int.Parse(args[2])));
                    break;
                case "dial":
                    string[] hp = args[2].Split(':');
                    device.DialIn(hp[0], int.Parse(hp[1]));
                    break;
                case "serial":
                    // Unbuffered: Mono's buffered FileStream writes the bytes it has read back out.
                    device.Serve(new FileStream(args[2], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1));
                    break;
            }
            if (args.Length >= 5 && args[3] == "search")
                Console.WriteLine("answering network searches on udp 127.0.0.1:" + device.AnswerSearch(int.Parse(args[4])));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
