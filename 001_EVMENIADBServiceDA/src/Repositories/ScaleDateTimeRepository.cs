/*
 * Default data access for scale date times, using only BaseRepository methods.
 */
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class ScaleDateTimeRepository : BaseRepository<DA.EF.ScaleDateTime>
    {

    }
}
