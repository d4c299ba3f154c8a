using System.Collections.Generic;

namespace EVMENIA.Model
{
    /// <summary>
    /// A group of PLUs by memory: the head PLU and the PLUs listed under it.
    /// </summary>
    public class PluGroup
    {
        public int GroupHeaderMemory { get; set; }
        public List<int> GroupItemsMemory { get; set; } = new List<int>();
    }
}
