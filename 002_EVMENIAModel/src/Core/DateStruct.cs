/*
 * Packs a date and a time of day into short byte arrays for serialization. A date becomes four
 * bytes: month, day, then the year's two bytes. A time becomes three bytes: hour, minute, second.
 * Each type can be built from raw parts, from a nullable DateTime or TimeSpan, or from a delimited
 * string, and a null value or an empty string leaves every field at zero. Both override ToBytes,
 * which the base class leaves throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVMENIA.Model.Core
{
    [Serializable]
    public class DateStruct:SerializeableBase
    {
        byte Month;
        byte Day;
        ushort Year;
        public override byte[] ToBytes()
        {
            var ret = new List<byte>() { Month, Day };
            // BitConverter writes the year in the host's byte order, so on a little-endian machine
            // 2023 (0x07E7) becomes E7 07 and the full result is Month, Day, E7, 07.
            ret.AddRange(BitConverter.GetBytes(Year));
            return ret.ToArray();
        }
        public DateStruct(DateTime? date)
        {
            if (date != null)
            {
                Year = (ushort)date.Value.Year;
                Month = (byte)date.Value.Month;
                Day = (byte)date.Value.Day;
            }
            else
                Year = Month = Day = 0;
        }
        public DateStruct(byte month, byte day, ushort year)
        {
            Month = month;
            Day = day;
            Year = year;
        }


        public DateStruct(string dateString)
        {
            if (string.IsNullOrEmpty(dateString))
            {
                Year = 0;
                Month = 0;
                Day = 0;
                return;
            }
            try
            {
                // Parts are read as year, month, day, so "2023-5-7" gives Year 2023, Month 5, Day
                // 7; RemoveEmptyEntries lets "2023--5-7" count as three parts too.
                var dateParts = dateString.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (dateParts.Length != 3)
                {
                    throw new Exception("Invalid date string passed to DateStruct() constructor, Input date string must have three parts and must be in Durina order [Year-Month-Day] : " + dateString + ".");
                }

                // Parse throws on non-numeric text or on values over 255 (65535 for the year);
                // nothing checks values against the calendar, so a month of 13 is stored as given.
                Month = byte.Parse(dateParts[1]);
                Day = byte.Parse(dateParts[2]);
                Year = UInt16.Parse(dateParts[0]);
            }
            catch (Exception)
            {
                // A bare throw passes the original exception and its stack trace on to the caller
                // unchanged.
                throw;
            }

        }
    }
    #region Time Struct
    public class TimeStruct:SerializeableBase
    {
        byte Hour;
        byte Minute;
        byte Second;
        public override byte[] ToBytes()
        {
            var time = new List<byte>() { Hour,Minute,Second };
            return time.ToArray();
        }
        public TimeStruct(byte hour, byte minute, byte second)
        {
            Hour = hour;
            Minute = minute;


            Second = second;
        }


        public TimeStruct(string timeString)
        {
            if (string.IsNullOrEmpty(timeString))
            {
                Hour = 0;
                Minute = 0;
                Second = 0;
                return;
            }
            try
            {
                // Parts are read as hour, minute, second, so "14:05:09" gives 14, 5, 9.
                var timeParts = timeString.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (timeParts.Length != 3)
                {
                    throw new Exception("Invalid date string passed to TimeStruct() constructor, Input time string must have three parts and must follow format [Hour:Minute:Second] : " + timeString + ".");
                }

                Hour = byte.Parse(timeParts[0]);
                Minute = byte.Parse(timeParts[1]);
                Second = byte.Parse(timeParts[2]);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public TimeStruct(TimeSpan? time)
        {
            if (time != null)
            {
                // Hours leaves out whole days, so a span of 1 day 2 hours yields Hour 2.
                Hour = (byte)time.Value.Hours;
                Minute = (byte)time.Value.Minutes;
                Second = (byte)time.Value.Seconds;
            }
            else
                Hour = Minute = Second = 0;
        }

    }
    #endregion
}
