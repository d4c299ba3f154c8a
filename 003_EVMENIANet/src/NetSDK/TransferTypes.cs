namespace EVMENIA.Net.NetSDK
{
    /// <summary>
    /// The command byte of each frame. 100 and 117 are left out: a scale sends those for an
    /// invoice and for a test request.
    /// </summary>
    public enum TransferTypes : byte
    {
        WorkstationName = 1,
        Status = 2,
        Synchronize = 3,
        SystemSetting = 4,
        PrinterSetting = 5,
        UserSetting = 6,
        InvoiceSetting = 7,
        PackingTareList = 8,
        Message = 9,
        MemoryMap = 10,
        LabelSetting = 11,
        BarcodeSetting = 12,
        PluAll = 13,
        PluFast = 14,
        SinglePlu = 15,
        PaidInvoiceRFID = 16,
        RFIDEnabled = 17,
        Feedback = 18,
        RespondToTest = 19,
    }
}
