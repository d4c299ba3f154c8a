/*
 * Holds a command result, a user name and a workstation number together.
 */
namespace EVMENIA.Net
{
    public class PingResult
    {
        public CommandResult Result {get; set;}
        public string UserName {get; set;}

        public int WorkstationNo {get; set;}
    }
}
