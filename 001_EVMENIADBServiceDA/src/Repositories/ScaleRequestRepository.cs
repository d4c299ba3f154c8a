using System;
using System.Data.Entity;
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class ScaleRequestRepository : BaseRepository<DA.EF.RequestScale>
    {
        /// <summary>
        /// Status Completed on success, Error on failure; the row is updated before the throw, so
        /// the failure is saved.
        /// </summary>
        public void SetRequestStatus(ScaleJoinResult data, bool completed, string errorSource = "", string errorDescription = "")
        {
            using (var ctx = new EF.DataContext())
            {
                var requestStatusId = completed ? ConstDefined.StatusId.Completed : ConstDefined.StatusId.Error;
                var query = $"UPDATE [evmenia].[RequestScale] SET RequestStatusId={requestStatusId} WHERE RequestId={data.RequestScale.RequestId} AND ScaleId={data.Scale.ScaleId}";
                ctx.Database.ExecuteSqlCommand(query);
            }

            // Failure always throws with errorDescription; errorSource is not used.
            if (!completed)
                throw new Exception(errorDescription);
        }
    }
}
