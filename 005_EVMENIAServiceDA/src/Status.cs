namespace EVMENIA.Service.DA
{
    /// <summary>
    /// A request's state on a scale, as RequestScale.RequestStatusId holds it.
    /// </summary>
    public enum Status : byte
    {
        /// <summary>
        /// Ready to be sent: ConstDefined.StatusId.Ready.
        /// </summary>
        Approved = ConstDefined.StatusId.Ready,
    }
}
