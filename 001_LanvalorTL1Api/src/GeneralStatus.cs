/*
 * Defines a one-byte status code that TallyApiSingleStatus carries after its command id.
 */
namespace Lanvalor.TL1_Api
{
    public enum GeneralStatus : byte
    {
        NG = 0x00,

        OK = 0x01,
    }
}
