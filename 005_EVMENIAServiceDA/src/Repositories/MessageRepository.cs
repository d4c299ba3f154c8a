/*
 * Message entities get the generic asynchronous operations with nothing added.
 */
using EVMENIA.Service.DA.EF;

namespace EVMENIA.Service.DA.Repositories
{
    public class MessageRepository : GenericRepository<Message> {}
}
