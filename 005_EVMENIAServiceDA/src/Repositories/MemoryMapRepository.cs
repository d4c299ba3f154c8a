/*
 * Gives MemoryMap entities the generic asynchronous operations with nothing added.
 */
using EVMENIA.Service.DA.EF;

namespace EVMENIA.Service.DA.Repositories
{
    public class MemoryMapRepository : GenericRepository<MemoryMap> { }
}
