/*
 * Appends invoice records to two tab-separated text files in the user's Personal folder, one for
 * headers and one for line items. LogFile returns at once and writes on a background task, header
 * first and then details. Both writes take the same lock, so lines from concurrent calls never mix
 * within one write. Another call's header can still land between a call's header and its details.
 */
using EVMENIA.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace EVMENIA.Net
{
    static class Logger
    {
        static object _locker = new object();
        
        /// <summary>
        /// The path is built on first use and cached in _detailFileName.
        /// </summary>
        static string DetailFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_detailFileName))
                    _detailFileName = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        "Invoice");
                return _detailFileName;
            }
        }

        static string HeaderFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_headerFileName))
                    _headerFileName = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        "Header");
                return _headerFileName;
            }
        }
        static string _headerFileName;
        static string _detailFileName;

        internal static void LogFile(string ip, InvoiceHeader header, List<InvoiceDetail> details)
        {
            Task.Factory.StartNew(() => {
                WriteHeader(ip, header);
                WriteDetails(ip, header, details);
            });
        }

        private static void WriteHeader(string ip, InvoiceHeader header)
        {
            lock (_locker)
            {
                using (TextWriter tw = File.AppendText(HeaderFileName))
                {
                    // Writes one line per invoice: ip, workstation, serial, invoice number, total
                    // price, total weight and user name.
                    tw.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", ip, header.WorkstationNo, header.InvoiceSerialNo, header.InvoiceNo, header.TotalPrice, header.TotalWeight, header.UserName));
                }
            }
        }

        private static void WriteDetails(string ip, InvoiceHeader header, List<InvoiceDetail> details)
        {
            lock (_locker)
            {
                using (TextWriter tw = File.AppendText(DetailFileName))
                {
                    // Line numbers restart at 1 for each invoice; Unit is written as a character,
                    // so a unit value of 75 appears as K.
                    var i = 1;
                    foreach (var d in details)
                        tw.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}", ip,
                            header.WorkstationNo, header.InvoiceSerialNo, header.InvoiceNo, i++, d.Name, d.UnitPrice, d.Amount, d.TotalPrice, (char)d.Unit));
                }
            }
        }

        internal static void Log(string msg)
        {
        }
    }
}
