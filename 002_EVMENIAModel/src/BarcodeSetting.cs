/*
 * Holds a scale's barcode settings as plain properties: two barcode-type bytes, three on/off
 * flags, two more bytes and a list of custom barcode bytes.
 */
using System.Collections.Generic;

namespace EVMENIA.Model
{
    /// <summary>
    /// The barcode types hold the bytes of ConstDefined.LineBarcodeType and TotalBarcodeType.
    /// </summary>
    public class BarcodeSetting
    {
        public byte LineBarcodeType { get; set; }
        public byte TotalBarcodeType { get; set; }
        public bool IsBarcodeNumberActive { get; set; }
        public bool IsActiveNomericalCoeficent { get; set; }
        public bool IsReadlineBarcodeActive { get; set; }
        public byte QBarcode { get; set; }
        public byte WBarcode { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add bytes without creating it
        /// first.
        /// </summary>
        public List<byte> CustomBarcodeData { get; set; } = new List<byte>();
    }
}
