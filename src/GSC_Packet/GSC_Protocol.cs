/*
 * Packet IDs for the game-server protocol, between GS2C_START (0) and GS2C_END.
 */
namespace GSC_Packet
{
    public enum GSC_Protocol
    {
        GS2C_START = 0,

        C2GS_CHECK_VERSION,
        GS2C_CHECK_VERSION,
        GS2C_CIPHER_KEY,
        GS2C_SESSION_KICKED,

        /// <summary>
        /// Numbering restarts at 100 here, so GS2C_RESULT_GAME_LOGIN is 101 and GS2C_END is 109.
        /// </summary>
        C2GS_GAME_LOGIN = 100,
        GS2C_RESULT_GAME_LOGIN,
        C2GS_SAVE_DATA_START,
        GS2C_RESULT_SAVE_DATA_START,
        C2GS_SAVE_DATA,
        C2GS_SAVE_DATA_END,
        C2GS_LOAD_DATA,
        GS2C_LOAD_DATA,
        GS2C_LOAD_DATA_END,

        GS2C_END,
    }
}
