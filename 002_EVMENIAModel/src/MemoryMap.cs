namespace EVMENIA.Model
{
    /// <summary>
    /// Ties a key of the scale's keyboard to a PLU memory; -1 leaves the key empty.
    /// </summary>
    public class MemoryMap
    {
        public int Keyboard { get; set; }
        public int Memory { get; set; }
    }
}
