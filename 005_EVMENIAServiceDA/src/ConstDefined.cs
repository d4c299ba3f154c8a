/*
 * Defines fixed byte codes, grouped by topic into nested static classes, for status, scale status
 * and request type. These are compile-time constants, so any assembly that references them keeps
 * the old value until it is rebuilt.
 */
using System;

namespace EVMENIA.Service.DA
{
    public static class ConstDefined
    {
        #region "Status"
        /// <summary>
        /// Codes run 1 to 4 with no zero entry, so a byte left at its default of 0 matches none of
        /// them.
        /// </summary>
        public static class StatusId
        {
            public const byte New = 1;
            public const byte Ready = 2;
            public const byte Completed = 3;
            public const byte Error = 4;
        }
        #endregion "Status"

        #region "Scale Status"
        public static class ScaleStatusId
        {
            /// <summary>
            /// Zero is the default value of a byte, so an unset scale status reads as None.
            /// </summary>
            public const byte None = 0;
            /// <summary>
            /// disconnected / Off
            /// </summary>
            public const byte DisconnectOff = 1;
            public const byte On = 2;
            public const byte Standby = 3;
            public const byte Test = 4;
            public const byte UnknownDevice = 5;
        }
        #endregion "Scale Status"

        #region "Request Type"
        /// <summary>
        /// Codes run 1 to 13 without gaps.
        /// </summary>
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
        #endregion "Request Type"
    }
}
