/*
 * Looks up requests and finds requests whose scale rows have status id 2. Every method catches any
 * exception and returns a fallback, so a database failure looks the same as finding nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class RequestRepository : BaseRepository<DA.EF.Request>
    {
        public Request GetRequestById(int id)
        {
            try
            {
                using var ctx = new DataContext();
                // Null covers both no match and any error, including SingleOrDefault throwing when
                // two rows share the id.
                return ctx.Requests.SingleOrDefault(x => x.Id == id);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool IsNewRequest()
        {
            try
            {
                using var ctx = new DataContext();
                // Returns true if at least one scale row has status id 2; returns false on error.
                return ctx.RequestScales.Count(x => x.RequestStatusId == 2) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<int> GetNewRequestIds()
        {
            try
            {
                using var ctx = new DataContext();
                // Distinct lists each request once, however many scale rows it has. For example,
                // rows (7, scale A) and (7, scale B) give [7]. Returns an empty list when there
                // are none and null on error.
                return ctx.RequestScales.Where(x => x.RequestStatusId == 2).Select(x => x.RequestId).Distinct().ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
