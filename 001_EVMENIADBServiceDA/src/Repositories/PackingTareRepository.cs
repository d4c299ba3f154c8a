/*
 * Default data access for packing tares, using only BaseRepository methods.
 */
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class PackingTareRepository:BaseRepository<DA.EF.PackingTare>
    {
    }
}
