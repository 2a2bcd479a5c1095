/*
 * Enumerations used across the program: a two-state key action, one memory address with the
 * setting codes it can hold, and four parallel enums that name the same six power-monitor channels
 * for logging, status, properties and types.
 */
using System.ComponentModel;

namespace ComTalk.Framework
{
    #region Telnet
    public enum KeyEventAction
    {
        KeyUp, KeyDown
    }
    #endregion
}

namespace ComTalk.Enums
{
    #region Pec
    public enum MemoryAddresses
    {
        Pec100Setting = 0x5F5,
    }

    public enum Pec100Settings
    {
        /// <summary>
        /// Zero is the default value of any uninitialized Pec100Settings.
        /// </summary>
        Unknown = 0,
        Digital = 0xFF,
        Analog = 0xFE,
    }
    #endregion

    public enum PowerMonitorDataLoggerPropertyName
    {
        LogPower_D1,
        LogPower_D2,
        LogPower_D3,
        LogPower_D4,
        LogPower_LS,
        LogPower_SHG,
    }

    public enum PowerMonitorOverallStatusWord
    {
        /// <summary>
        /// The Description attributes carry display text; the members have no explicit values, so
        /// they number 0 to 5 in declaration order.
        /// </summary>
        [Description("PM#1 Enabled")]
        P1,
        [Description("PM#2 Enabled")]
        P2,
        [Description("PM#3 Enabled")]
        P3,
        [Description("PM#4 Enabled")]
        P4,
        [Description("PM Laser Enabled")]
        LP,
        [Description("PM SHG Enabled")]
        SP,
    }

    public enum PowerMonitorPropertyName
    {
        DIODE_1_POWER,
        DIODE_2_POWER,
        DIODE_3_POWER,
        DIODE_4_POWER,
        LASER_POWER,
        SHG_POWER,
    }

    public enum PowerMonitorType
    {
        P1,
        P2,
        P3,
        P4,
        LP,
        SP,
    }

}
