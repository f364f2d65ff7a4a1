/*
 * Contract for types that write themselves to a BufferWriter and read back from a BufferReader.
 */
namespace FastBuf
{
    public interface IExtensible
    {
        void Serialize(BufferWriter dest);
        void Deserialize(BufferReader source);
    }    
}
