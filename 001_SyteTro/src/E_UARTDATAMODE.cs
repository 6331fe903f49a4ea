/*
 * UART data-area codes: IRAM and SFR share 0, and FLASH and VAR implicitly take 2 and 3.
 */
namespace Prod_SyteTro
{
    public enum E_UARTDATAMODE
    {
        eUartDataMode_AREA_IRAM = 0,
        eUartDataMode_AREA_SFR = 0,
        eUartDataMode_AREA_XRAM = 0x01,
        eUartDataMode_AREA_FLASH,
        eUartDataMode_AREA_VAR,
    }
}
