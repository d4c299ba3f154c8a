using System;
using System.Collections.Generic;
using EVMENIA.Model.Core;

namespace EVMENIA.Model
{
    /// <summary>
    /// A PLU as the scale stores it. ToBytes writes, in this order: Id, Memory (4 bytes each),
    /// Name (30), Barcode (22), UnitPrice (4), Unit, Attrib, Tax, DiscountType (1 each),
    /// DiscountAmountMin, DiscountAmountMax (4 each), Tare (2), GroupId (1), RefPluIndex (4),
    /// IsHeadOfTheGroup (1), PointOfOrder, StockAmount (4 each).
    /// </summary>
    [Serializable]
    public class Plu : SerializeableBase, IPlu
    {
        public int PLU_PER_PAGE => ConstDefined.Size.NUMBER_OF_PLU_PER_PAGE;

        public byte Attrib { get; set; }
        public string Barcode { get; set; }
        public int DiscountAmountMax { get; set; }
        public int DiscountAmountMin { get; set; }
        public byte DiscountType { get; set; }
        public byte GroupId { get; set; }
        public int Id { get; set; }
        public bool IsHeadOfTheGroup { get; set; }
        public int Memory { get; set; }
        public string Name { get; set; }
        public int PointOfOrder { get; set; }
        /// <summary>
        /// -1 means the PLU is in no group yet.
        /// </summary>
        public int RefPluIndex { get; set; } = -1;
        public int StockAmount { get; set; }
        public short Tare { get; set; }
        public byte Tax { get; set; }
        public byte Unit { get; set; }
        public int UnitPrice { get; set; }

        public override byte[] ToBytes()
        {
            var ret = new List<byte>();
            ret.AddRange(BitConverter.GetBytes(Id));
            ret.AddRange(BitConverter.GetBytes(Memory));
            ret.AddRange(Name.ToBytesArray(ConstDefined.Size.MAX_NAME_LENGTH));
            ret.AddRange(Barcode.ToBytesArray(ConstDefined.Size.MAX_BARCODE_LENGTH));
            ret.AddRange(BitConverter.GetBytes(UnitPrice));
            ret.Add(Unit);
            ret.Add(Attrib);
            ret.Add(Tax);
            ret.Add(DiscountType);
            ret.AddRange(BitConverter.GetBytes(DiscountAmountMin));
            ret.AddRange(BitConverter.GetBytes(DiscountAmountMax));
            ret.AddRange(BitConverter.GetBytes(Tare));
            ret.Add(GroupId);
            ret.AddRange(BitConverter.GetBytes(RefPluIndex));
            ret.Add(IsHeadOfTheGroup ? (byte)1 : (byte)0);
            ret.AddRange(BitConverter.GetBytes(PointOfOrder));
            ret.AddRange(BitConverter.GetBytes(StockAmount));
            return ret.ToArray();
        }
    }
}
