/*
 * Network event kinds with explicit values from NE_None (0) to NE_Closed (4).
 */
namespace IxviRo
{
    public enum ENetEventType
    {
        NE_None = 0,
        NE_Connected = 1,
        NE_Recv = 2,
        NE_Send = 3,
        NE_Closed = 4,
    } 
}
