/// <summary>
/// Reader handed to IxviRo.PacketHandler by reference. Nothing in the game sends packets.
/// </summary>
public struct PacketReader
{
}
