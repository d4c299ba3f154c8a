/*
 * Mirrors the model's byte-backed enums as byte constants grouped in nested static classes, so the
 * values can be used where a constant is required, such as switch case labels and default
 * parameter values, and compared with byte fields without casting. Each cast is lossless because
 * every source enum has byte as its underlying type. Some groups have no enum behind them
 * (LabelSize, PingResult, WorkstationStatus), and two groups add a CUSTOM value that their enum
 * lacks. Size gathers fixed capacity limits and numeric bounds.
 */
namespace EVMENIA.Model
{
    public static class ConstDefined
    {
        public static class Currency
        {
            /// <summary>
            /// Currency codes start at 1, so a zero byte matches no constant here.
            /// </summary>
            public const byte RIAL = (byte) CurrencyEnum.RIAL;
            public const byte TOMAN = (byte) CurrencyEnum.TOMAN;
        }

        public static class DiscountType
        {
            public const byte PERCENT = (byte) DiscountTypeEnum.PERCENT;
            public const byte AMOUNT = (byte) DiscountTypeEnum.AMOUNT;
        }
        public static class InvoiceDetailAttrib
        {
            /// <summary>
            /// NEW is 0, so a default-initialized byte field reads as NEW.
            /// </summary>
            public const byte NEW = (byte)InvoiceDetailAttribEnum.NEW;
            public const byte MODIFIED = (byte)InvoiceDetailAttribEnum.MODIFIED;
            public const byte REJECT = (byte)InvoiceDetailAttribEnum.REJECT;
        }

        public static class InvoicePrintType
        {
            public const byte TYPE_1 = (byte) InvoicePrintTypeEnum.TYPE_1;
            public const byte TYPE_2 = (byte) InvoicePrintTypeEnum.TYPE_2;
        }

        public static class InvoiceType
        {
            /// <summary>
            /// SALE is 0, so an unset invoice type byte reads as SALE.
            /// </summary>
            public const byte SALE = (byte) InvoiceTypeEnum.SALE;
            public const byte REJECT = (byte) InvoiceTypeEnum.REJECT;
            public const byte PURCHASE = (byte) InvoiceTypeEnum.PURCHASE;
            public const byte EDITED = (byte) InvoiceTypeEnum.EDITED;
        }

        public static class LabelSize
        {
            /// <summary>
            /// Plain literals with no enum behind them, numbered 0 to 3.
            /// </summary>
            public const byte LABEL25X50 = 0;
            public const byte LABEL40X50 = 1;
            public const byte LABEL40X60 = 2;
            public const byte LABEL_CUSTOM = 3;
        }

        public static class LineBarcodeType
        {
            public const byte NONE = (byte) LineBarcodeTypeEnum.NONE;
            public const byte RC7000 = (byte) LineBarcodeTypeEnum.RC7000;
            public const byte DEFAULT = (byte) LineBarcodeTypeEnum.DEFAULT;
            public const byte PLU_CODE = (byte) LineBarcodeTypeEnum.PLU_CODE;
            public const byte PLU_BARCODE = (byte) LineBarcodeTypeEnum.PLU_BARCODE;
            /// <summary>
            /// CUSTOM has no LineBarcodeTypeEnum member; it takes the next value after PLU_BARCODE
            /// (4), so casting 5 to the enum gives an unnamed value that Enum.IsDefined rejects.
            /// </summary>
            public const byte CUSTOM = 5;
        }

        public static class PingResult
        {
            /// <summary>
            /// NONE is 0, so a zero-initialized result byte reads as NONE until set.
            /// </summary>
            public const byte NONE = 0;
            public const byte YES = 1;
            public const byte NO = 2;
        }

        public static class PluAtrib
        {
            public const byte NONE = (byte) PluAttribEnum.NONE;
            public const byte EMPTY = (byte) PluAttribEnum.EMPTY;
            public const byte NORMAL = (byte) PluAttribEnum.NORMAL;
        }

        public static class PrinterFontSize
        {
            /// <summary>
            /// The enum declares no explicit values, so SMALL is 0 and LARGE is 1.
            /// </summary>
            public const byte SMALL = (byte) PrinterFontSizeEnum.SMALL;
            public const byte LARGE = (byte) PrinterFontSizeEnum.LARGE;
        }

        public static class RoundAmount
        {
            public const byte NONE = (byte) RoundAmountEnum.NONE;
            public const byte ROUND_50 = (byte) RoundAmountEnum.ROUND_50;
            public const byte ROUND_100 = (byte) RoundAmountEnum.ROUND_100;
            public const byte ROUND_250 = (byte) RoundAmountEnum.ROUND_250;
            public const byte ROUND_500 = (byte) RoundAmountEnum.ROUND_500;
        }

        public static class RoundType
        {
            public const byte DOWN = (byte) RoundTypeEnum.DOWN;
            public const byte NORMAL = (byte) RoundTypeEnum.NORMAL;
        }

        public static class Size
        {
            /// <summary>
            ///     Number of plu in each page
            /// </summary>
            public const byte NUMBER_OF_PLU_PER_PAGE = 42;

            public const byte MAX_PASSWORD_LENGTH = 5;

            public const byte MAX_NAME_LENGTH = 29;
            public const byte MAX_BARCODE_LENGTH = 21;

            public const byte MAX_INVOICE_DETAILS = 56;
            public const byte MAX_BUFFER_BARCODES = 10;
            public const byte MAX_HEADER_FOOTER_LENGTH = 39;
            public const byte MAX_USER_COUNT = 10;
            public const byte MAX_LABEL_ITEMS_COUNT = 10;
            public const byte MAX_EXTRA_DATA_COUNT = 19;
            public const byte MAX_GROUP_ITEMS = 15;
            public const byte MAX_CUSTOM_BARCODE_LENGTH = 60;
            /// <summary>
            /// These two limits are int, unlike the byte limits above, so they compare with string
            /// lengths in the same way.
            /// </summary>
            public const int MAX_MESSAGE_SUBJECT_LENGTH = 9;
            public const int MAX_MESSAGE_TEXT_LENGTH = 34;

            /// <summary>
            /// Equals uint.MaxValue, held as a double so floating-point amounts can be
            /// range-checked before narrowing; 4.3E+09, for example, exceeds it. Every integer of
            /// this size is exact in a double.
            /// </summary>
            public const double MAX_UINT32_VALUE = 4.294967295E+09;
            /// <summary>
            /// Equals ushort.MaxValue, held as a double for the same kind of range check.
            /// </summary>
            public const double MAX_UINT16_VALUE = 65535;
        }

        public static class TotalBarcodeType
        {
            public const byte NONE = (byte) TotalBarcodeTypeEnum.NONE;
            public const byte RC7000 = (byte) TotalBarcodeTypeEnum.RC7000;
            public const byte DEFAULT = (byte) TotalBarcodeTypeEnum.DEFAULT;
            /// <summary>
            /// CUSTOM has no TotalBarcodeTypeEnum member; it takes the next value after DEFAULT
            /// (2).
            /// </summary>
            public const byte CUSTOM = 3;
        }

        public static class Units
        {
            public const byte AUTO = (byte) UnitsEnum.AUTO;
            public const byte WEIGHT = (byte) UnitsEnum.WEIGHT;
            public const byte QUANTITY = (byte) UnitsEnum.QUANTITY;
        }

        public static class WorkstationStatus
        {
            /// <summary>
            /// NONE is 0, so a zero byte reads as NONE, and UNKNOWN_DEVICE (5) is the highest code.
            /// </summary>
            public const byte NONE = 0;
            public const byte DISCONNECT_OFF = 1;
            public const byte ON = 2;
            public const byte STANDBY = 3;
            public const byte TEST = 4;
            public const byte UNKNOWN_DEVICE = 5;
        }
    }
}
