/*
 * Quality codes built from three bases, 0x00, 0x40 and 0xC0, plus a multiple of 0x04.
 */
namespace ufOpcSvrCustShared
{
    public enum QualityEnum
    {
        OPC_QUALITY_BAD = 0x00,
        OPC_QUALITY_UNCERTAIN = 0x40,
        OPC_QUALITY_GOOD = 0xc0,
        /// <summary>
        /// Offsets are n * 0x04 with n at most 8, so the largest offset is 0x20, below 0x40;
        /// masking any value with 0xC0 therefore recovers its base.
        /// </summary>
        OPC_QUALITY_CONFIG_ERROR = (OPC_QUALITY_BAD + 1 * 0x04),
        OPC_QUALITY_NOT_CONNECTED = (OPC_QUALITY_BAD + 2 * 0x04),
        OPC_QUALITY_DEVICE_FAILURE = (OPC_QUALITY_BAD + 3 * 0x04),
        OPC_QUALITY_SENSOR_FAILURE = (OPC_QUALITY_BAD + 4 * 0x04),
        OPC_QUALITY_LAST_KNOWN = (OPC_QUALITY_BAD + 5 * 0x04),
        OPC_QUALITY_COMM_FAILURE = (OPC_QUALITY_BAD + 6 * 0x04),
        OPC_QUALITY_OUT_OF_SERVICE = (OPC_QUALITY_BAD + 7 * 0x04),
        OPC_QUALITY_WAITING_FOR_INITIAL_DATA = (OPC_QUALITY_BAD + 8 * 0x04),
        OPC_QUALITY_LAST_USABLE = (OPC_QUALITY_UNCERTAIN + 1 * 0x04),
        OPC_QUALITY_SENSOR_CAL = (OPC_QUALITY_UNCERTAIN + 4 * 0x04),
        OPC_QUALITY_EGU_EXCEEDED = (OPC_QUALITY_UNCERTAIN + 5 * 0x04),
        OPC_QUALITY_SUB_NORMAL = (OPC_QUALITY_UNCERTAIN + 6 * 0x04),
        /// <summary>
        /// Example: 0xC0 + 6 * 0x04 = 0xD8, and 0xD8 &amp; 0xC0 = 0xC0.
        /// </summary>
        OPC_QUALITY_LOCAL_OVERRIDE = (OPC_QUALITY_GOOD + 6 * 0x04),
    };
}
