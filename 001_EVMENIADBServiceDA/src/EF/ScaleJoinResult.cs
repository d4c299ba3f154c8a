/*
 * Pairs a Scale with a RequestScale in one object, such as one row of a join.
 */
namespace EVMENIA.DBService.DA.EF
{
    public class ScaleJoinResult
    {
        public Scale Scale { get; set; }
        public RequestScale RequestScale { get; set; }
    }
}
