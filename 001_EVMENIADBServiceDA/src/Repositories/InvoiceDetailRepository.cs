/*
 * Inserts the detail lines of one invoice, each linked to an already saved header id.
 */
using System.Collections.Generic;
using GarviLix.Share.Helpers;

namespace EVMENIA.DBService.DA.Repositories
{
    public class InvoiceDetailRepository : BaseRepository<DA.EF.InvoiceDetail>
    {
        public void AddRange(IEnumerable<Model.InvoiceDetail> details, int headerId)
        {
            using var ctx = new EF.DataContext();
            foreach (var item in details)
            {
                // The header id is set on the new entity before the model values are copied into
                // it.
                var query = new EF.InvoiceDetail { InvoiceHeaderId = headerId };
                item.Copy(query);

                ctx.InvoiceDetails.Add(query);
            }

            // One SaveChanges writes all details together; an empty list saves nothing.
            ctx.SaveChanges();
        }

    }
}
