/*
 * Adds two error-log operations to the generic repository: one lists every entry newest first,
 * fully loaded before its context closes, and one empties the ErrorLogs table with raw SQL.
 */
using EVMENIA.Service.DA.EF;
using System.Collections.Generic;
using System.Linq;

namespace EVMENIA.Service.DA.Repositories
{
    public class ErrorLogRepository : GenericRepository<ErrorLog>
    {
        public IList<ErrorLog> GetSorted()
        {
            using (var ctx = new GarviLixDataContext())
            {
                return ctx.ErrorLogs.OrderByDescending(o => o.LogDateTime).ToList();
            }
        }

        public void DeleteAllErrors()
        {
            using (var ctx = new GarviLixDataContext())
            {
                ctx.Database.ExecuteSqlCommand("Truncate table ErrorLogs");
            }
        }
    }
}
