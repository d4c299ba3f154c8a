/*
 * Saves a full invoice by writing its header and then its details.
 */
using System.Collections.Generic;
using EVMENIA.Model;

namespace EVMENIA.DBService.DA.Repositories
{
    public class InvoiceRepository
    {
        readonly InvoiceHeaderRepository _invoiceHeader;
        readonly InvoiceDetailRepository _invoiceDetail;

        public InvoiceRepository()
        {
            _invoiceDetail = new InvoiceDetailRepository();
            _invoiceHeader = new InvoiceHeaderRepository();
        }

        public void Add(InvoiceHeader header, IEnumerable<InvoiceDetail> details, string ip)
        {
            // The header must be saved first because its new id links each detail row. Each step
            // uses its own context and save, so the header is already stored when the details are
            // written.
            var headerId = _invoiceHeader.Add(header, ip);
            _invoiceDetail.AddRange(details, headerId);
        }
    }
}
