/*
 * Writes the outcome for one scale's share of a request into RequestScale with raw SQL, keyed by
 * request ID and scale ID.
 */
using EVMENIA.Service.DA.EF;

namespace EVMENIA.Service.DA.Repositories
{
    public class ScaleRequestRepository : GenericRepository<RequestScale>
    {
        public void SetRequestStatus(ScaleJoinResult data, bool completed, string errorSource = "", string errorDescription = "")
        {
            using (var context = new GarviLixDataContext())
            {
                // Completed is written for completed and Error otherwise; errorSource and
                // errorDescription are accepted but not stored.
                var status = completed ? ConstDefined.StatusId.Completed : ConstDefined.StatusId.Error;
                // Both data.RequestScale and data.Scale must be non-null. If no row matches, the
                // update affects zero rows and raises no error.
                context.Database.ExecuteSqlCommand(
                    "UPDATE RequestScale SET RequestStatusId = @p0 where RequestId = @p1 and ScaleId = @p2",
                    status,
                    data.RequestScale.RequestId,
                    data.Scale.ScaleId);
            }
        }
    }
}
