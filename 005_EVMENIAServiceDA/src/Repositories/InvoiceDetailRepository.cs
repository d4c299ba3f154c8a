/*
 * Stores a batch of invoice detail rows under one header id. Each model detail becomes a new
 * entity filled through ObjectHelper.CopyProperties, and all the rows are committed together in a
 * single SaveChanges.
 */
using EVMENIA.Service.DA.EF;
using GarviLix.Share.Helpers;
using System.Collections.Generic;
using System.Data.Entity;

namespace EVMENIA.Service.DA.Repositories
{
    public class InvoiceDetailRepository : GenericRepository<InvoiceDetail>
    {
        public bool AddRange(IEnumerable<Model.InvoiceDetail> details, int headerId)
        {
            using (var ctx = new GarviLixDataContext())
            {
                foreach (var detail in details)
                {
                    var invoiceDetail = new InvoiceDetail { InvoiceHeaderId = headerId };
                    ObjectHelper.CopyProperties(detail, invoiceDetail);
                    ctx.InvoiceDetails.Add(invoiceDetail);
                }
                ctx.SaveChanges();
            }
            return true;
        }
    }
}
