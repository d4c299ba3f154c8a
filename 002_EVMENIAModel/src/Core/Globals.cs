/*
 * Declares an internal class with no fields, properties or methods.
 */
namespace EVMENIA.Model.Core
{
    class Globals
    {
    }
}
