/*
 * Saves one incoming invoice header and returns the Id it holds after SaveChanges. Model values
 * come in through ObjectHelper.CopyProperties first, then receipt time, caller IP and the New flag
 * are set, so those three override copied values.
 */
using System;
using System.Data.Entity;
using EVMENIA.Service.DA.EF;
using GarviLix.Share.Helpers;

namespace EVMENIA.Service.DA.Repositories
{
    public class InvoiceHeaderRepository : GenericRepository<InvoiceHeader>
    {
        public int Add(Model.InvoiceHeader header, string ip)
        {
            var invoiceHeader = new InvoiceHeader();
            ObjectHelper.CopyProperties(header, invoiceHeader);
            invoiceHeader.ReceivedDateTime = DateTime.Now;
            invoiceHeader.IP = ip;
            invoiceHeader.New = true;
            using (var ctx = new GarviLixDataContext())
            {
                ctx.InvoiceHeaders.Add(invoiceHeader);
                ctx.SaveChanges();
            }
            return invoiceHeader.Id;
        }
    }
}
