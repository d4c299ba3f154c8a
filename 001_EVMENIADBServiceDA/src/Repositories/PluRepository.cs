/*
 * Loads the Plu or PluV2 rows for one request id and converts each row to the matching model type.
 * Both methods return null, not an empty list, when no row matches. Each converter sets the
 * model's discount, stock and id values first and then copies the entity onto the model.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using GarviLix.Share.Helpers;

namespace EVMENIA.DBService.DA.Repositories
{
    public class PluRepository : BaseRepository<DA.EF.Plu>
    {
        #region Public

        public async Task<List<Model.Plu>> GetPlusByRequestIdAsync(int id)
        {
            using var ctx = new EF.DataContext();
            var query = await ctx.Plus.Where(x => x.RequestId == id).ToListAsync();
            // A count of zero gives null, so callers must check for null rather than for an empty
            // list.
            return query.Count > 0
                ? ConverterPluList(query)
                : null;
        }
        public async Task<List<Model.PluV2>> GetPluV2sByRequestIdAsync(int id)
        {
            using var ctx = new EF.DataContext();
            var query = await ctx.PluV2s.Where(x => x.RequestId == id).ToListAsync();
            return query.Count > 0
                ? ConverterPluV2List(query)
                : null;
        }
        #endregion

        #region Private
        List<Model.Plu> ConverterPluList(IList<EF.Plu> plus)
        {
            var list = new List<Model.Plu>();
            foreach (var p in plus)
            {
                // DiscountAmountMin takes the entity's Discount and Id takes PluId. The other
                // three values start at zero. Copy runs afterwards, so a property it writes keeps
                // the copied value.
                var item = new Model.Plu()
                {
                    DiscountAmountMin = p.Discount,
                    DiscountAmountMax = 0,
                    PointOfOrder = 0,
                    StockAmount = 0,
                    Id = p.PluId,
                };

                p.Copy(item);
                list.Add(item);
            }
            return list;
        }
        List<Model.PluV2> ConverterPluV2List(IList<EF.PluV2> plus)
        {
            var list = new List<Model.PluV2>();
            foreach (var p in plus)
            {
                // Same mapping as ConverterPluList, applied to the PluV2 type.
                var item = new Model.PluV2()
                {
                    DiscountAmountMin = p.Discount,
                    DiscountAmountMax = 0,
                    PointOfOrder = 0,
                    StockAmount = 0,
                    Id = p.PluId,
                };

                p.Copy(item);
                list.Add(item);
            }

            return list;
        }
        #endregion

    }
}
