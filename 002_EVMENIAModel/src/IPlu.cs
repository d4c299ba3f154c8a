/*
 * Contract for a serializable record holding a name, barcode, unit price, tax, tare, discount
 * bounds, stock, memory slot and group links. It inherits ToBytes from ISerializeableBase, so any
 * implementation must produce its own byte form. Byte fields such as Attrib, DiscountType and Unit
 * hold raw codes rather than enum types.
 */
using EVMENIA.Model.Core;

namespace EVMENIA.Model
{
    public interface IPlu : ISerializeableBase
    {
        /// <summary>
        ///     Number of items that exist in each page of the device screen
        /// </summary>
        int PLU_PER_PAGE { get; }

        byte Attrib { get; set; }
        string Barcode { get; set; }
        int DiscountAmountMax { get; set; }
        int DiscountAmountMin { get; set; }
        byte DiscountType { get; set; }
        byte GroupId { get; set; }
        int Id { get; set; }
        bool IsHeadOfTheGroup { get; set; }
        int Memory { get; set; }
        string Name { get; set; }
        int PointOfOrder { get; set; }
        int RefPluIndex { get; set; }
        int StockAmount { get; set; }
        short Tare { get; set; }
        byte Tax { get; set; }
        byte Unit { get; set; }
        int UnitPrice { get; set; }
    }
}
