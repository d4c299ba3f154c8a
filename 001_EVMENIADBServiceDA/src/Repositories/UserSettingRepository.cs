/*
 * Default data access for user settings, using only BaseRepository methods.
 */
using EVMENIA.DBService.DA.EF;

namespace EVMENIA.DBService.DA.Repositories
{
    public class UserSettingRepository:BaseRepository<DA.EF.UserSetting>
    {
    }
}
