// Stand-in for a shop scale (a device that can't be had here), for the scale library's tests and
// example. Run inside the `evscale` network namespace (stubs/scale-net.sh) as
//   ScaleStandIn <server address> <port> <workstation no> <user name>
// It listens at the port; for each frame it receives (0xAB, 4-byte signature, command, UInt16
// payload length, payload, 0xBB) it prints "<command> <payload hex>", learns the signature, and
// answers the server with a frame of the same command whose payload is
// "<workstation no>,<user name>". A line "push <command> <payload hex>" on its input sends that
// frame to the server. It ends at the end of its input.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Program
{
    static string _server;
    static int _port;
    static byte[] _signature = new byte[4];

    static int Main(string[] args)
    {
        if (args.Length != 4)
        {
            Console.Error.WriteLine("usage: ScaleStandIn <server address> <port> <workstation no> <user name>");
            return 2;
        }
        _server = args[0];
        _port = int.Parse(args[1]);
        var answer = Encoding.GetEncoding(1256).GetBytes(args[2] + "," + args[3]);

        var listener = new TcpListener(IPAddress.Any, _port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                try { Receive(listener, answer); }
                catch (Exception ex) { Console.Error.WriteLine(ex.Message); }
            }
        }) { IsBackground = true }.Start();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (parts.Length >= 2 && parts[0] == "push")
                    Send(byte.Parse(parts[1]), parts.Length > 2 ? FromHex(parts[2]) : new byte[0]);
            }
            catch (Exception ex) { Console.Error.WriteLine(ex.Message); }
        }
        listener.Stop();
        return 0;
    }

    static void Receive(TcpListener listener, byte[] answer)
    {
        byte[] frame;
        using (var client = listener.AcceptTcpClient())
        using (var stream = new MemoryStream())
        {
            client.GetStream().CopyTo(stream);
            frame = stream.ToArray();
        }
        if (frame.Length < 9 || frame[0] != 0xAB)
            return;
        var length = BitConverter.ToUInt16(frame, 6);
        if (frame.Length < 8 + length)
            return;
        Array.Copy(frame, 1, _signature, 0, 4);
        Console.WriteLine("{0} {1}", frame[5], Hex(frame.Skip(8).Take(length)));
        Send(frame[5], answer);
    }

    /// <summary>
    /// A frame as the server reads it: 0xAB, one unread byte, the signature, the command, the
    /// payload length as Int16, the payload and 0xBB.
    /// </summary>
    static void Send(byte command, byte[] payload)
    {
        var frame = new byte[] { 0xAB, 0 }.Concat(_signature).Concat(new[] { command })
            .Concat(BitConverter.GetBytes((short)payload.Length)).Concat(payload).Concat(new byte[] { 0xBB }).ToArray();
        using (var client = new TcpClient())
        {
            client.Connect(_server, _port);
            client.GetStream().Write(frame, 0, frame.Length);
        }
    }

    static string Hex(System.Collections.Generic.IEnumerable<byte> bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));

    static byte[] FromHex(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
}
