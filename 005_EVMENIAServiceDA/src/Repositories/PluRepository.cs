/*
 * Loads the PLU rows of one request from either the Plu or the PluV2 table and maps them to the
 * matching model classes. Each public method opens its own context and materializes the rows
 * before converting them. When no rows match, the methods return null rather than an empty list.
 * The two converters apply the same mapping: DiscountAmountMin is taken from Discount,
 * DiscountAmountMax, PointOfOrder and StockAmount are set to zero, Id is taken from PluId, and
 * then the entity's properties are copied onto the model.
 */
using EVMENIA.Service.DA.EF;
using GarviLix.Share.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace EVMENIA.Service.DA.Repositories
{
    public class PluRepository : GenericRepository<Plu>
    {
        public List<EVMENIA.Model.Plu> GetPlusByRequestId(int id)
        {
            using (var context = new GarviLixDataContext())
            {
                var list = context.Plus.Where(p => p.RequestId == id).ToList();
                if (list.Count > 0)
                {
                    return ConverterPluList(list);
                }
                // Callers must handle null here, because a request with no rows does not produce
                // an empty list.
                return null;
            }
        }

        public List<EVMENIA.Model.PluV2> GetPluV2sByRequestId(int id)
        {
            using (var context = new GarviLixDataContext())
            {
                var list = context.PluV2s.Where(p => p.RequestId == id).ToList();
                if (list.Count > 0)
                {
                    return ConverterPluV2List(list);
                }
                return null;
            }
        }

        private List<EVMENIA.Model.Plu> ConverterPluList(IList<Plu> plus)
        {
            var list = new List<EVMENIA.Model.Plu>();
            foreach (var plu in plus)
            {
                var model = new EVMENIA.Model.Plu()
                {
                    DiscountAmountMin = plu.Discount,
                    DiscountAmountMax = 0,
                    PointOfOrder = 0,
                    StockAmount = 0,
                    Id = plu.PluId,
                };
                // This runs after the object initializer, so anything CopyProperties writes onto
                // the model replaces the preset values.
                ObjectHelper.CopyProperties(plu, model);
                list.Add(model);
            }
            return list;
        }

        private List<EVMENIA.Model.PluV2> ConverterPluV2List(IList<PluV2> plus)
        {
            var list = new List<EVMENIA.Model.PluV2>();
            foreach (var plu in plus)
            {
                var model = new EVMENIA.Model.PluV2()
                {
                    DiscountAmountMin = plu.Discount,
                    DiscountAmountMax = 0,
                    PointOfOrder = 0,
                    StockAmount = 0,
                    Id = plu.PluId,
                };
                // Same order as the Plu converter: the preset values come first and the copy runs
                // after them.
                ObjectHelper.CopyProperties(plu, model);
                list.Add(model);
            }
            return list;
        }
    }
}
