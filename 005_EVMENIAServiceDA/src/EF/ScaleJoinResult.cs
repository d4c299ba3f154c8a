/*
 * Carries one Scale together with one RequestScale row as a single paired result.
 */
namespace EVMENIA.Service.DA.EF
{
    public class ScaleJoinResult
    {
        public Scale Scale { get; set; }

        public RequestScale RequestScale { get; set; }
    }
}
