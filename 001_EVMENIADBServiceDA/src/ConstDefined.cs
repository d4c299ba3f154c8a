/*
 * Groups byte constants into three nested classes: request type codes, scale status codes and
 * processing status codes. They are plain bytes rather than enums, so callers compare or store
 * them directly as numbers.
 */
namespace EVMENIA.DBService.DA;

public static class ConstDefined
{
    public static class RequestTypeId
    {
        public const byte Plu = 1;
        public const byte PluAll = 2;
        public const byte SystemSetting = 3;
        public const byte PrinterSetting = 4;
        public const byte UserSetting = 5;
        public const byte PackingTare = 6;
        public const byte MemoryMap = 7;
        public const byte Message = 8;
        public const byte UpdateDateTime = 9;
        public const byte PluFast = 10;
        public const byte PluV2 = 11;
        public const byte PluV2All = 12;
        public const byte LabelSetting = 13;
    }
    public static class ScaleStatusId
    {
        /// <summary>
        /// None is 0, which matches the default of an unset byte field.
        /// </summary>
        public const byte None = 0;
        public const byte DisconnectOff = 1;
        public const byte On = 2;
        public const byte Standby = 3;
        public const byte Test = 4;
        public const byte UnknownDevice = 5;
    }
    public static class StatusId
    {
        /// <summary>
        /// Numbering starts at 1, so a zero byte matches no status here.
        /// </summary>
        public const byte New = 1;
        public const byte Ready = 2;
        public const byte Completed = 3;
        public const byte Error = 4;
    }
}
