namespace EVMENIA.Net
{
    /// <summary>
    /// A workstation's status; the values line up with EVMENIA.Model.ConstDefined.WorkstationStatus.
    /// </summary>
    public enum WorkstationStatuses : byte
    {
        Unknown = 0,
        Unavailable = 1,
        Ok = 2,
        NotReady = 3,
        Offline = 5,
    }
}
