// The scale library in short: serve one scale, ping it, send it a system setting and a few PLUs,
// and print each invoice it sends until Enter is pressed (or the input ends).
//   ScaleExample <scale address> [port]
using System;
using System.Collections.Generic;
using System.Linq;
using EVMENIA.Model;
using EVMENIA.Net;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: ScaleExample <scale address> [port]");
            return 2;
        }
        NetworkManager.Init(args.Length > 1 ? int.Parse(args[1]) : 3000);
        var added = NetworkManager.AddWorkstation(args[0], 1, out var ws);
        Console.WriteLine($"AddWorkstation {args[0]}: {added}");
        if (added != CommandResult.Ok)
            return 1;

        ws.InvoiceReceived += (w, header, details) =>
        {
            Console.WriteLine($"Invoice {header.InvoiceNo} (serial {header.InvoiceSerialNo}) from {w.WorkstationIP}, user {header.UserName}, total {header.TotalPrice}");
            foreach (var d in details)
                Console.WriteLine($"  {d.DetailIndex}: {d.Name} {d.Amount} x {d.UnitPrice} = {d.TotalPrice}");
        };

        var ping = ws.Ping();
        Console.WriteLine($"Ping: {ping.Result}, workstation {ping.WorkstationNo}, user {ping.UserName}");

        var setting = new SystemSetting { GorfehName = "Shop", WorkstationNo = 1, CurrencyType = ConstDefined.Currency.RIAL };
        Console.WriteLine($"SendSystemSetting: {ws.SendSystemSetting(setting)}");

        var plus = new List<IPlu>(Enumerable.Range(1, 3).Select(i => new Plu { Id = i, Memory = i, Name = "PLU " + i, UnitPrice = 1000 * i, Unit = ConstDefined.Units.WEIGHT }));
        Console.WriteLine($"SendPluAll ({plus.Count} PLUs): {ws.SendPluAll(plus)}");

        Console.WriteLine("Waiting for invoices; press Enter to stop.");
        Console.ReadLine();
        NetworkManager.Stop();
        return 0;
    }
}
