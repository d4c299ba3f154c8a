/*
 * Looks up requests and finds which ones have scale assignments in Approved status. Every method
 * catches all exceptions and returns a fallback value instead, so a database failure looks the
 * same as a missing request or as no new work.
 */
using EVMENIA.Service.DA.EF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVMENIA.Service.DA.Repositories
{
    public class RequestRepository : GenericRepository<Request>
    {
        public Request GetRequestById(int id)
        {
            try
            {
                using (var context = new GarviLixDataContext())
                {
                    // SingleOrDefault throws if more than one row has this id. The catch turns
                    // that into null, just like a missing row.
                    return context.Requests.SingleOrDefault(r => r.Id == id);
                }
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
                using (var context = new GarviLixDataContext())
                {
                    // A request counts as new when it has at least one RequestScale row in
                    // Approved status.
                    return (context.RequestScales
                        .Count(r => (int)r.RequestStatusId == (int)Status.Approved)) > 0;
                }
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
                using (var context = new GarviLixDataContext())
                {
                    var queryable = context.RequestScales
                        .Where(r => (int)r.RequestStatusId == (int)Status.Approved);
                    // Distinct is needed because one request can have several approved scale rows.
                    // For example, request 7 approved on scales 1 and 2 yields [7] once.
                    return queryable.Select(m => m.RequestId).Distinct().ToList();
                }
            }
            catch (Exception)
            {
                // A failure returns null, but no approved rows returns an empty list, so callers
                // must check for both.
                return null;
            }
        }
    }
}
