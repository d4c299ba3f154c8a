/*
 * Stores a whole invoice by chaining the header and detail repositories. The header is saved first
 * because its returned Id is the key that every detail row is stored under.
 */
using EVMENIA.Model;
using System.Collections.Generic;

namespace EVMENIA.Service.DA.Repositories
{
    public class InvoiceRepository
    {
        private readonly InvoiceHeaderRepository _invoiceHeader;
        private readonly InvoiceDetailRepository _invoiceDetail;

        public InvoiceRepository()
        {
            _invoiceDetail = new InvoiceDetailRepository();
            _invoiceHeader = new InvoiceHeaderRepository();
        }

        public void Add(InvoiceHeader header, IEnumerable<InvoiceDetail> details, string ip)
        {
            var headerId = _invoiceHeader.Add(header, ip);
            _invoiceDetail.AddRange(details, headerId);
        }
    }
}
