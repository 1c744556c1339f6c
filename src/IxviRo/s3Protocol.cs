/*
 * Packet handler signature: it takes the reader by ref and returns a bool.
 */
namespace IxviRo
{
    public delegate bool PacketHandler(ref PacketReader reader);
}
