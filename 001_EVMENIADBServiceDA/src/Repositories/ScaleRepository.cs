/*
 * Reads scales paired with their request rows, sets scale status by IP, computes the next scale id
 * and deletes scales by id. Raw SQL methods use SqlParameter values and skip change tracking.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class ScaleRepository : BaseRepository<DA.EF.Scale>
    {
        #region Public
        public virtual List<ScaleJoinResult> GetScalesByRequestId(int id)
        {
            using var ctx = new DataContext();
            // Inner join: one result per RequestScale row with the given request id and status id
            // 2, paired with its Scale. Scales without such a row are left out.
            var query = from a in ctx.Scales
                        join b in ctx.RequestScales
                        on a.ScaleId equals b.ScaleId
                        where b.RequestId == id && b.RequestStatusId == 2//new status
                        select new ScaleJoinResult { Scale = a, RequestScale = b };

            return query.ToList();
        }
        /// <summary>
        /// Static, so it can be called without an instance. The timestamp comes from the database
        /// server's clock through GetDate. Every scale row with that IP is updated.
        /// </summary>
        public static void UpdateStatus(string ip, byte status)
        {
            using var ctx = new DataContext();
            var query = "UPDATE [evmenia].[Scale] SET ScaleStatusID = @status, LastStatusUpdate = GetDate()  WHERE IP = @ip";
            ctx.Database.ExecuteSqlCommand(query, new SqlParameter("@status", status), new SqlParameter("@ip", (object)ip ?? System.DBNull.Value));
        }

        public async Task<int> GetNextScaleIdAsync()
        {
            using var ctx = new DataContext();
            // The two synchronous queries run on a pool thread and are awaited before the context
            // is disposed. An empty table gives 0 + 1 = 1; a highest ScaleId of 5 gives 6.
            return await Task.Run(() =>
            {
                if (!ctx.Scales.Any()) return 0;

                return ctx.Scales.Max(s => s.ScaleId);
            }) + 1;

        }
        public async Task DeleteScaleByIdAsync(int scaleId)
        {
            using var ctx = new DataContext();
            var query = "DELETE FROM [evmenia].[Scale] WHERE ScaleId=@scaleId";
            // Deletes by key directly in SQL; it does nothing if no row has that id.
            await ctx.Database.ExecuteSqlCommandAsync(query,new SqlParameter("@scaleId",scaleId));
        }
        #endregion
    }
}
