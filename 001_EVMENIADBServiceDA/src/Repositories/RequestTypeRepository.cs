/*
 * Default data access for request types, using only BaseRepository methods.
 */
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class RequestTypeRepository: BaseRepository<DA.EF.RequestType>
    {

    }
}
