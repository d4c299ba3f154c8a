/*
 * Saves a new invoice header from its model and returns the database id it was given.
 */
using System;
using EVMENIA.DBService.DA.EF;
using GarviLix.Share.Helpers;

namespace EVMENIA.DBService.DA.Repositories
{
    public class InvoiceHeaderRepository : BaseRepository<DA.EF.InvoiceHeader>
    {
        public int Add(Model.InvoiceHeader header, string ip)
        {
            var query = new DA.EF.InvoiceHeader();
            header.Copy(query);
            // These values are set after Copy, so they replace anything copied for these
            // properties: local receive time, caller ip and the New flag.
            query.ReceivedDateTime = DateTime.Now;
            query.IP = ip;
            query.New = true;

            using (var ctx = new DataContext())
            {
                ctx.InvoiceHeaders.Add(query);
                ctx.SaveChanges();
            }

            // Id is read after SaveChanges because the store-generated key is filled in on the
            // entity once the insert completes.
            return query.Id;
        }
    }
}
