namespace EVMENIA.Model
{
    /// <summary>
    /// One printed item of a label; positions and length are in printer dots.
    /// </summary>
    public class LabelItem
    {
        public bool IsActive { get; set; }
        public bool IsBorder { get; set; }
        public byte Type { get; set; }
        public byte FontSize { get; set; }
        public byte Align { get; set; }
        public byte BorderWidth { get; set; }
        public ushort StartX { get; set; }
        public ushort StartY { get; set; }
        public ushort LengthX { get; set; }
    }
}
