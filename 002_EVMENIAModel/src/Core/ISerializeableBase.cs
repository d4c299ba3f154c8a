namespace EVMENIA.Model.Core
{
    /// <summary>
    /// Implemented by records whose stored form is a byte array.
    /// </summary>
    public interface ISerializeableBase
    {
        /// <summary>
        /// اشیا را قابل سریالایز می کند
        /// </summary>
        byte[] ToBytes();
    }
}
