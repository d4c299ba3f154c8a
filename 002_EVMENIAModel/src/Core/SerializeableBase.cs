/*
 * Base for types that turn themselves into bytes; calling ToBytes on a type that does not override
 * it throws NotImplementedException.
 */
using System;

namespace EVMENIA.Model.Core
{
    [Serializable]
    public class SerializeableBase:ISerializeableBase
    {
        public virtual byte[] ToBytes()
        {
            throw new NotImplementedException(); 
        }
    }
}
