/*
 * Repository for RequestType that adds nothing to the generic base.
 */
using EVMENIA.Service.DA.EF;

namespace EVMENIA.Service.DA.Repositories
{
    public class RequestTypeRepository : GenericRepository<RequestType>
    {
    }
}
