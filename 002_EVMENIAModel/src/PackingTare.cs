namespace EVMENIA.Model
{
    /// <summary>
    /// One of the scale's 20 packing tares, numbered from 1.
    /// </summary>
    public class PackingTare
    {
        public int No { get; set; }
        public string Name { get; set; }
        public int Amount { get; set; }
    }
}
