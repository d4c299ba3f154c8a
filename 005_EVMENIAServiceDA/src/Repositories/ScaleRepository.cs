/*
 * Pairs each scale with its Approved RequestScale row for one request, and sets a scale's status
 * by IP address using raw SQL.
 */
using EVMENIA.Service.DA.EF;
using System.Collections.Generic;
using System.Linq;

namespace EVMENIA.Service.DA.Repositories
{
    public class ScaleRepository : GenericRepository<Scale>
    {
        public virtual List<ScaleJoinResult> GetScalesByRequestId(int id)
        {
            using (var context = new GarviLixDataContext())
            {
                var join = (from s in context.Scales
                            join r in context.RequestScales
                            on s.ScaleId equals r.ScaleId
                            where r.RequestId == id && (int)r.RequestStatusId == (int)Status.Approved
                            select new { s, r }).ToList();

                // The join was already materialized by ToList, so building the ScaleJoinResult
                // objects happens in memory.
                var list = join.Select(j => new ScaleJoinResult 
                { 
                    Scale = j.s, 
                    RequestScale = j.r 
                }).ToList();
                return list;
            }
        }

        public static void UpdateStatus(string ip, byte status)
        {
            using (var context = new GarviLixDataContext())
            {
                // A null ip is turned into an empty string, so the update then matches only scales
                // whose Ip is empty. The values bind to @p0 and @p1 by position.
                context.Database.ExecuteSqlCommand("UPDATE Scale SET ScaleStatusId = @p0 where Ip = @p1", status, ip ?? string.Empty);
            }
        }
    }
}
