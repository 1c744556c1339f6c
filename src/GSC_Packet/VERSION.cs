/*
 * The protocol version number is held as the single member of an enum.
 */
namespace GSC_Packet
{
    public enum VERSION
    {
        value = 152,
    }
}
