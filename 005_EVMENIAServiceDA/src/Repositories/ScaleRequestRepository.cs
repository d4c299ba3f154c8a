using EVMENIA.Service.DA.EF;

namespace EVMENIA.Service.DA.Repositories
{
    public class ScaleRequestRepository : GenericRepository<RequestScale>
    {
        public void SetRequestStatus(ScaleJoinResult data, bool completed, string errorSource = "", string errorDescription = "")
        {
            using (var context = new GarviLixDataContext())
            {
                // 3 is written for completed and 4 otherwise; errorSource and errorDescription are
                // accepted but not stored.
                var status = completed ? (byte)3 : (byte)4;
                // Raw SQL updates the single request/scale pair without loading it, so data must
                // carry both RequestScale and Scale.
                context.Database.ExecuteSqlCommand(
                    "UPDATE RequestScale SET RequestStatusId = @p0 where RequestId = @p1 and ScaleId = @p2",
                    status,
                    data.RequestScale.RequestId,
                    data.Scale.ScaleId);
            }
        }
    }
}
