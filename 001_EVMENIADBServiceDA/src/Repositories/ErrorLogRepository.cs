/*
 * Reads error log rows newest first and clears the whole error log table.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class ErrorLogRepository : BaseRepository<DA.EF.ErrorLog>
    {
        /// <summary>
        /// Sorts by LogDateTime descending, so the most recent error comes first.
        /// </summary>
        public override IEnumerable<DA.EF.ErrorLog> GetSorted()
        {
            using var ctx = new DataContext();
            return ctx.ErrorLogs.OrderByDescending(c => c.LogDateTime).ToList();
        }
        public void DeleteAllErrors()
        {
            using var ctx = new DataContext();
            var query = "DELETE [evmenia].[ErrorLog]";
            // Raw SQL with no WHERE clause removes every row at once, bypassing change tracking.
            ctx.Database.ExecuteSqlCommand(query);
        }
    }
}
