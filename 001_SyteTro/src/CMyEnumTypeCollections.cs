/*
 * Two enums of numeric codes are nested in this class, so callers name them as
 * CMyEnumTypeCollections.E_DataAddr and CMyEnumTypeCollections.E_UartDataMode. E_DataAddr gives
 * parameter addresses as offsets from one base. E_UartDataMode gives data-area codes. Neither enum
 * holds state or needs an instance of the class.
 */
namespace Prod_SyteTro
{
    class CMyEnumTypeCollections
    {

        /// <summary>
        /// The constructor is empty because the nested enums are reached through the type name, not
        /// through an instance.
        /// </summary>
        public CMyEnumTypeCollections()
        { }
            public enum E_DataAddr
            {
                /// <summary>
                /// Every entry below except e_Addr_StartOrStopAddr is this base plus an even
                /// offset, for example e_Addr_Nmax = 0x600 + 0x002 = 0x602, so changing the base
                /// shifts them all.
                /// </summary>
                basicAddr = 0x600,

                /// <summary>
                /// This has the same value, 0x600, as basicAddr, so a value cast back to E_DataAddr
                /// cannot tell the two names apart.
                /// </summary>
                e_Addr_CWCCW = basicAddr + 0x000,
                e_Addr_Nmax = basicAddr + 0x002,
                e_Addr_Nmin = basicAddr + 0x004,
                e_Addr_DQKp = basicAddr + 0x006,
                e_Addr_DQKi = basicAddr + 0x008,

                e_Addr_SpeedRampInc = basicAddr + 0x00a,
               e_Addr_SpeedRampDec = basicAddr + 0x00c,
               e_Addr_SpeedLoopStartKp = basicAddr + 0x00e,
               e_Addr_SpeedLoopStartKi = basicAddr + 0x010,
               e_Addr_IQStart = basicAddr + 0x012,
               e_Addr_Align_Angle = basicAddr + 0x014,
               e_Addr_IQAlign = basicAddr + 0x016,
               e_Addr_Align_Time = basicAddr + 0x018,
               e_Addr_Motor_Omega_Ramp_ACC = basicAddr + 0x01A,
               e_Addr_MOTOR_OMEGA_ACC_MIN = basicAddr + 0x01C,
               e_Addr_MOTOR_OMEGA_ACC_END = basicAddr + 0x01E,
               e_Addr_OBS_FBASE = basicAddr + 0x020,
               e_Addr_OBS_KLPF = basicAddr + 0x022,
               e_Addr_OBS_EA_KS = basicAddr + 0x024,
               e_Addr_OBS_K1T = basicAddr + 0x026,
               e_Addr_OBS_K2T = basicAddr + 0x028,
               e_Addr_OBS_K2T_SMO = basicAddr + 0x02A,
               e_Addr_OBS_K2T_Actual = basicAddr + 0x02C,
               e_Addr_OBS_K3T = basicAddr + 0x02E,
               e_Addr_OBS_K4T = basicAddr + 0x030,
               e_Addr_OBSW_KP_GAIN = basicAddr + 0x032,
               e_Addr_OBSW_KI_GAIN = basicAddr + 0x034,
               e_Addr_OBSW_KP_GAIN_RUN = basicAddr + 0x036,
               e_Addr_OBSW_KI_GAIN_RUN = basicAddr + 0x038,
               e_Addr_OBSW_KP_GAIN_RUN1 = basicAddr + 0x03A,
               e_Addr_OBSW_KI_GAIN_RUN1 = basicAddr + 0x03C,
               e_Addr_OBSW_KP_GAIN_RUN2 = basicAddr + 0x03E,
               e_Addr_OBSW_KI_GAIN_RUN2 = basicAddr + 0x040,
               e_Addr_OBSW_KP_GAIN_RUN3 = basicAddr + 0x042,
               e_Addr_OBSW_KI_GAIN_RUN3 = basicAddr + 0x044,
               e_Addr_DOUTMAX = basicAddr + 0x046,
               e_Addr_DOUTMIN = basicAddr + 0x048,
               e_Addr_QOUTMAX = basicAddr + 0x04A,
               e_Addr_QOUTMIN = basicAddr + 0x04C,
               /// <summary>
               /// This is the highest relative entry: 0x600 + 0x04E = 0x64E.
               /// </summary>
               e_Addr_TgtSpeed = basicAddr + 0x04E,
               /// <summary>
               /// This is an absolute address, not an offset from basicAddr.
               /// </summary>
               e_Addr_StartOrStopAddr = 0x0800
            }

            public enum E_UartDataMode
            {
                // User define data area
                e_AREA_IRAM = 0,
                /// <summary>
                /// This has the same value, 0, as e_AREA_IRAM, so the two compare equal.
                /// </summary>
                e_AREA_SFR  = 0,

                e_AREA_XRAM = 0x01,
                /// <summary>
                /// The e_AREA_VAR entry after this takes the implicit next value, 0x11.
                /// </summary>
                e_AREA_FLASH = 0x10,

                // Read / Write variable data
                e_AREA_VAR,
            }
    }
}
