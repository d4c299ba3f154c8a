namespace EVMENIA.Model
{
    /// <summary>
    /// The receipt printer: four title lines above the invoice and three below it.
    /// </summary>
    public class PrinterSetting
    {
        public string[] UpperTitle { get; } = new string[4];
        public string[] LowerTitle { get; } = new string[3];
        public byte HeaderFontSize { get; set; }
        public byte TitleFontSize { get; set; }
        public byte PrintType { get; set; }
        public byte PrintColor { get; set; }
        public byte PrintCount { get; set; }
        public bool PrintReceiptLogo { get; set; }
    }
}
