/*
 * Converts the e-bike controller settings in m_sParamCfg.m_sEBikeCfg to and from an 82-byte image,
 * and moves that image over the serial port in checksummed frames. ConvertParamsToBuf packs each
 * setting at a fixed offset; ConvertBufToParams reads them back from the same offsets, and the
 * m_ucEBike Calc/Get helpers scale some of the values. The write methods send the first 78 bytes
 * of the image to the device's RAM or flash. The read methods fetch 128 bytes in the same way, and
 * SendEBikeReadBackCmd decodes them, saves them to a file and checks them against another file.
 * Every framed transfer goes through the shared m_bySendBuffer, m_wCmdID and
 * m_sParamCfg.m_sFstartOfUart fields, which are set before each call to SendDebugCmdReal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;

namespace Prod_SyteTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills an image whose layout ConvertBufToParams mirrors offset for offset. The buffer
        /// must hold at least 82 bytes. Byte 0 is always the fixed marker 0xCE. Each 16-bit value
        /// is split high byte first: for example, 0x1234 becomes 0x12 at the lower offset and 0x34
        /// at the next.
        /// </summary>
        private void ConvertParamsToBuf(byte[] byEBikeBuf/* length 82*/) {
            byEBikeBuf[0] = 0xCE;
            byEBikeBuf[1] = m_sParamCfg.m_sEBikeCfg.byVer1;
            byEBikeBuf[2] = m_sParamCfg.m_sEBikeCfg.byVer2;
            byEBikeBuf[3] = m_sParamCfg.m_sEBikeCfg.byVer3;
            byEBikeBuf[4] = m_sParamCfg.m_sEBikeCfg.byVer4;
            byEBikeBuf[5] = m_sParamCfg.m_sEBikeCfg.byVer5;
            byEBikeBuf[6] = m_sParamCfg.m_sEBikeCfg.byVer6;
            byEBikeBuf[7] = m_sParamCfg.m_sEBikeCfg.byVer7;
            byEBikeBuf[8] = m_sParamCfg.m_sEBikeCfg.byVer8;
            byEBikeBuf[9] = m_sParamCfg.m_sEBikeCfg.byPolePairs;
            byEBikeBuf[10] = m_sParamCfg.m_sEBikeCfg.byMotorAngel;
            byEBikeBuf[11] = m_sParamCfg.m_sEBikeCfg.byHallPhase;
            // The helper's result is computed once for each byte: the high byte goes to offset 12
            // and the low byte to offset 13. GetThetaComp takes the same two bytes back.
            byEBikeBuf[12] = (byte)((m_ucEBike.CalcThetaComp(m_sParamCfg.m_sEBikeCfg.i16HallThetaComp)) >> 8);
            byEBikeBuf[13] = (byte)(m_ucEBike.CalcThetaComp(m_sParamCfg.m_sEBikeCfg.i16HallThetaComp));
            byEBikeBuf[14] = m_sParamCfg.m_sEBikeCfg.byHallRepair;
            byEBikeBuf[15] = m_sParamCfg.m_sEBikeCfg.byHallAutoLearn;
            byEBikeBuf[16] = m_sParamCfg.m_sEBikeCfg.byWAA;
            byEBikeBuf[17] = m_sParamCfg.m_sEBikeCfg.byWindingDirect;
            byEBikeBuf[18] = m_sParamCfg.m_sEBikeCfg.byMotorDirect;
            byEBikeBuf[19] = m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg;
            byEBikeBuf[20] = (byte)(m_sParamCfg.m_sEBikeCfg.wUserFunc >> 8);
            byEBikeBuf[21] = (byte)(m_sParamCfg.m_sEBikeCfg.wUserFunc);
            // Offset 22 is always zero, and ConvertBufToParams never reads it.
            byEBikeBuf[22] = 0;
            byEBikeBuf[23] = m_sParamCfg.m_sEBikeCfg.byStartMode;
            // The cast to byte keeps the two's-complement bit pattern, so -5 is stored as 0xFB,
            // and the sbyte cast on the read side restores -5.
            byEBikeBuf[24] = (byte)(m_sParamCfg.m_sEBikeCfg.sbStartSpeed);
            byEBikeBuf[25] = m_sParamCfg.m_sEBikeCfg.bySoftStartTime;
            byEBikeBuf[26] = m_sParamCfg.m_sEBikeCfg.byUnderVoltMode;
            // Writes the raw reference setting and the dRV scale to the debugger output before the
            // voltages that depend on them are encoded.
            OutputDebugString("RVol:" + m_sParamCfg.m_sEBikeCfg.byRVol + ", RV:" + m_sParamCfg.m_sEBikeCfg.dRV);
            byEBikeBuf[27] = m_sParamCfg.m_sEBikeCfg.byRVol;
            // The under-voltage and over-voltage thresholds and their recovery and secondary
            // levels (28–37) are all converted through dRV. The last three also take byUVol or
            // byOVol, which is why the decoder has to recover those values before it recovers
            // these.
            byEBikeBuf[28] = (byte)(m_ucEBike.CalcUVol(m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dRV) >> 8);
            byEBikeBuf[29] = (byte)(m_ucEBike.CalcUVol(m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dRV));
            byEBikeBuf[30] = (byte)(m_ucEBike.CalcOVol(m_sParamCfg.m_sEBikeCfg.byOVol, m_sParamCfg.m_sEBikeCfg.dRV) >> 8);
            byEBikeBuf[31] = (byte)(m_ucEBike.CalcOVol(m_sParamCfg.m_sEBikeCfg.byOVol, m_sParamCfg.m_sEBikeCfg.dRV));
            byEBikeBuf[32] = (byte)(m_ucEBike.CalcURVol(m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dURVol, m_sParamCfg.m_sEBikeCfg.dRV) >> 8);
            byEBikeBuf[33] = (byte)(m_ucEBike.CalcURVol(m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dURVol, m_sParamCfg.m_sEBikeCfg.dRV));
            byEBikeBuf[34] = (byte)(m_ucEBike.CalcORVol(m_sParamCfg.m_sEBikeCfg.byOVol, m_sParamCfg.m_sEBikeCfg.dORVol, m_sParamCfg.m_sEBikeCfg.dRV) >> 8);
            byEBikeBuf[35] = (byte)(m_ucEBike.CalcORVol(m_sParamCfg.m_sEBikeCfg.byOVol, m_sParamCfg.m_sEBikeCfg.dORVol, m_sParamCfg.m_sEBikeCfg.dRV));
            byEBikeBuf[36] = (byte)(m_ucEBike.CalcSUVol(m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dSUVol, m_sParamCfg.m_sEBikeCfg.dRV) >> 8);
            byEBikeBuf[37] = (byte)(m_ucEBike.CalcSUVol(m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dSUVol, m_sParamCfg.m_sEBikeCfg.dRV));
            // dRV is itself stored at 38–39 so that the decoder can rebuild it before it decodes
            // 28–37.
            byEBikeBuf[38] = (byte)(m_ucEBike.CalcRV(m_sParamCfg.m_sEBikeCfg.dRV) >> 8);
            byEBikeBuf[39] = (byte)(m_ucEBike.CalcRV(m_sParamCfg.m_sEBikeCfg.dRV));
            // The three signed ratio values are stored as raw sbyte bit patterns, one byte each.
            byEBikeBuf[40] = (byte)(m_sParamCfg.m_sEBikeCfg.sbBCR);
            byEBikeBuf[41] = (byte)(m_sParamCfg.m_sEBikeCfg.sbPCR);
            byEBikeBuf[42] = (byte)(m_sParamCfg.m_sEBikeCfg.sbHOCR);
            byEBikeBuf[43] = m_sParamCfg.m_sEBikeCfg.byLevelMode;
            byEBikeBuf[44] = m_sParamCfg.m_sEBikeCfg.byLevel1Speed;
            byEBikeBuf[45] = m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit;
            byEBikeBuf[46] = m_sParamCfg.m_sEBikeCfg.byLevel2Speed;
            byEBikeBuf[47] = m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit;
            byEBikeBuf[48] = m_sParamCfg.m_sEBikeCfg.byLevel3Speed;
            byEBikeBuf[49] = m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit;
            byEBikeBuf[50] = m_sParamCfg.m_sEBikeCfg.byLevel4Speed;
            byEBikeBuf[51] = m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit;
            byEBikeBuf[52] = m_sParamCfg.m_sEBikeCfg.byBackMode;
            byEBikeBuf[53] = m_sParamCfg.m_sEBikeCfg.byBackSpeed;
            byEBikeBuf[54] = m_sParamCfg.m_sEBikeCfg.byBrakeMode;
            // Only the low 8 bits of the 16-bit field are kept, so 300 would be stored as 44. The
            // decoder reads the byte back as a value from 0 to 255.
            byEBikeBuf[55] = (byte)(m_sParamCfg.m_sEBikeCfg.i16ABSPower);
            byEBikeBuf[56] = m_sParamCfg.m_sEBikeCfg.byCruiseMode;
            // The time is stored in half units: 2.5 is stored as 5. The decimal-to-byte cast
            // truncates, so 2.7 (5.4) is stored as 5. If the doubled value is 256 or more, the
            // cast throws an OverflowException.
            byEBikeBuf[57] = (byte)(m_sParamCfg.m_sEBikeCfg.dcCruiseTime * 2);
            byEBikeBuf[58] = m_sParamCfg.m_sEBikeCfg.byBoostMode;
            byEBikeBuf[59] = m_sParamCfg.m_sEBikeCfg.byBoostPower;
            byEBikeBuf[60] = m_sParamCfg.m_sEBikeCfg.byBoostTrigSense;
            byEBikeBuf[61] = m_sParamCfg.m_sEBikeCfg.byStallProtectMode;
            byEBikeBuf[62] = (byte)(m_sParamCfg.m_sEBikeCfg.dcStallDetectTime * 2);
            byEBikeBuf[63] = m_sParamCfg.m_sEBikeCfg.byAlarmSpeed;
            byEBikeBuf[64] = m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit;
            byEBikeBuf[65] = m_sParamCfg.m_sEBikeCfg.byFlyProtectMode;
            // Offsets 66–81 are always zero. The write commands send only bytes 0–77, so bytes
            // 78–81 never reach the device.
            byEBikeBuf[66] = 0;
            byEBikeBuf[67] = 0;
            byEBikeBuf[68] = 0;
            byEBikeBuf[69] = 0;
            byEBikeBuf[70] = 0;
            byEBikeBuf[71] = 0;
            byEBikeBuf[72] = 0;
            byEBikeBuf[73] = 0;
            byEBikeBuf[74] = 0;
            byEBikeBuf[75] = 0;
            byEBikeBuf[76] = 0;
            byEBikeBuf[77] = 0;
            byEBikeBuf[78] = 0;
            byEBikeBuf[79] = 0;
            byEBikeBuf[80] = 0;
            byEBikeBuf[81] = 0;
        }

        /// <summary>
        /// Reverses ConvertParamsToBuf from the same offsets. The read-back path passes in a
        /// 128-byte buffer, and only indices 1–65 are used. Byte 0 (the 0xCE marker), byte 22 and
        /// everything from 66 on are ignored, and the marker is not checked.
        /// </summary>
        private void ConvertBufToParams(byte[] byEBikeBuf/* length 82*/) {
            m_sParamCfg.m_sEBikeCfg.byVer1 = byEBikeBuf[1];
            m_sParamCfg.m_sEBikeCfg.byVer2 = byEBikeBuf[2];
            m_sParamCfg.m_sEBikeCfg.byVer3 = byEBikeBuf[3];
            m_sParamCfg.m_sEBikeCfg.byVer4 = byEBikeBuf[4];
            m_sParamCfg.m_sEBikeCfg.byVer5 = byEBikeBuf[5];
            m_sParamCfg.m_sEBikeCfg.byVer6 = byEBikeBuf[6];
            m_sParamCfg.m_sEBikeCfg.byVer7 = byEBikeBuf[7];
            m_sParamCfg.m_sEBikeCfg.byVer8 = byEBikeBuf[8];

            m_sParamCfg.m_sEBikeCfg.byPolePairs = byEBikeBuf[9];
            m_sParamCfg.m_sEBikeCfg.byMotorAngel = byEBikeBuf[10];
            m_sParamCfg.m_sEBikeCfg.byHallPhase = byEBikeBuf[11];
            // Both raw bytes go to the helper unassembled, and the helper rebuilds the signed
            // compensation value.
            m_sParamCfg.m_sEBikeCfg.i16HallThetaComp = m_ucEBike.GetThetaComp(byEBikeBuf[12], byEBikeBuf[13]);
            m_sParamCfg.m_sEBikeCfg.byHallRepair = byEBikeBuf[14];
            m_sParamCfg.m_sEBikeCfg.byHallAutoLearn = byEBikeBuf[15];
            m_sParamCfg.m_sEBikeCfg.byWAA = byEBikeBuf[16];
            m_sParamCfg.m_sEBikeCfg.byWindingDirect = byEBikeBuf[17];
            m_sParamCfg.m_sEBikeCfg.byMotorDirect = byEBikeBuf[18];
            m_sParamCfg.m_sEBikeCfg.byMotor2PhasesChg = byEBikeBuf[19];
            // Rebuilds the 16-bit value with the high byte first: 0x12 and 0x34 give 0x1234. The
            // OR on the next line relies on the low 8 bits being zero after the shift.
            m_sParamCfg.m_sEBikeCfg.wUserFunc = (ushort)(byEBikeBuf[20] << 8);
            m_sParamCfg.m_sEBikeCfg.wUserFunc |= byEBikeBuf[21];

            m_sParamCfg.m_sEBikeCfg.byStartMode = byEBikeBuf[23];
            m_sParamCfg.m_sEBikeCfg.sbStartSpeed = (sbyte)byEBikeBuf[24];
            m_sParamCfg.m_sEBikeCfg.bySoftStartTime = byEBikeBuf[25];
            m_sParamCfg.m_sEBikeCfg.byUnderVoltMode = byEBikeBuf[26];
            // dRV has to be decoded first, because GetUVol, GetOVol and the three recovery
            // decoders below all take it as an input. byUVol and byOVol must also be set before
            // dURVol, dORVol and dSUVol. Reordering these lines would feed stale config values
            // into the helpers.
            m_sParamCfg.m_sEBikeCfg.dRV = m_ucEBike.GetRV(byEBikeBuf[38], byEBikeBuf[39]);
            m_sParamCfg.m_sEBikeCfg.byRVol = byEBikeBuf[27];
            m_sParamCfg.m_sEBikeCfg.byUVol = m_ucEBike.GetUVol(byEBikeBuf[28], byEBikeBuf[29], m_sParamCfg.m_sEBikeCfg.dRV);
            m_sParamCfg.m_sEBikeCfg.byOVol = m_ucEBike.GetOVol(byEBikeBuf[30], byEBikeBuf[31], m_sParamCfg.m_sEBikeCfg.dRV);
            m_sParamCfg.m_sEBikeCfg.dURVol = m_ucEBike.GetURVol(byEBikeBuf[32], byEBikeBuf[33], m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dRV);
            m_sParamCfg.m_sEBikeCfg.dORVol = m_ucEBike.GetORVol(byEBikeBuf[34], byEBikeBuf[35], m_sParamCfg.m_sEBikeCfg.byOVol, m_sParamCfg.m_sEBikeCfg.dRV);
            m_sParamCfg.m_sEBikeCfg.dSUVol = m_ucEBike.GetSUVol(byEBikeBuf[36], byEBikeBuf[37], m_sParamCfg.m_sEBikeCfg.byUVol, m_sParamCfg.m_sEBikeCfg.dRV);
            m_sParamCfg.m_sEBikeCfg.sbBCR = (sbyte)byEBikeBuf[40];
            m_sParamCfg.m_sEBikeCfg.sbPCR = (sbyte)byEBikeBuf[41];
            m_sParamCfg.m_sEBikeCfg.sbHOCR = (sbyte)byEBikeBuf[42];
            m_sParamCfg.m_sEBikeCfg.byLevelMode = byEBikeBuf[43];
            m_sParamCfg.m_sEBikeCfg.byLevel1Speed = byEBikeBuf[44];
            m_sParamCfg.m_sEBikeCfg.byLevel1CurrLimit = byEBikeBuf[45];
            m_sParamCfg.m_sEBikeCfg.byLevel2Speed = byEBikeBuf[46];
            m_sParamCfg.m_sEBikeCfg.byLevel2CurrLimit = byEBikeBuf[47];
            m_sParamCfg.m_sEBikeCfg.byLevel3Speed = byEBikeBuf[48];
            m_sParamCfg.m_sEBikeCfg.byLevel3CurrLimit = byEBikeBuf[49];
            m_sParamCfg.m_sEBikeCfg.byLevel4Speed = byEBikeBuf[50];
            m_sParamCfg.m_sEBikeCfg.byLevel4CurrLimit = byEBikeBuf[51];
            m_sParamCfg.m_sEBikeCfg.byBackMode = byEBikeBuf[52];
            m_sParamCfg.m_sEBikeCfg.byBackSpeed = byEBikeBuf[53];
            m_sParamCfg.m_sEBikeCfg.byBrakeMode = byEBikeBuf[54];
            // The value is restored from one unsigned byte, so after a read-back it always lies
            // between 0 and 255.
            m_sParamCfg.m_sEBikeCfg.i16ABSPower = byEBikeBuf[55];
            m_sParamCfg.m_sEBikeCfg.byCruiseMode = byEBikeBuf[56];
            // Halves the stored count: 5 becomes 2.5, matching the doubling on the encode side.
            m_sParamCfg.m_sEBikeCfg.dcCruiseTime = (decimal)(byEBikeBuf[57] / (double)2);
            m_sParamCfg.m_sEBikeCfg.byBoostMode = byEBikeBuf[58];
            m_sParamCfg.m_sEBikeCfg.byBoostPower = byEBikeBuf[59];
            m_sParamCfg.m_sEBikeCfg.byBoostTrigSense = byEBikeBuf[60];
            m_sParamCfg.m_sEBikeCfg.byStallProtectMode = byEBikeBuf[61];
            m_sParamCfg.m_sEBikeCfg.dcStallDetectTime = (decimal)(byEBikeBuf[62] / (double)2);
            m_sParamCfg.m_sEBikeCfg.byAlarmSpeed = byEBikeBuf[63];
            m_sParamCfg.m_sEBikeCfg.byAlarmCurrLimit = byEBikeBuf[64];
            m_sParamCfg.m_sEBikeCfg.byFlyProtectMode = byEBikeBuf[65];
        }

        /// <summary>
        /// Writes bytes 0–77 of the image to the device with the RAM opcodes and data mode 1. It
        /// returns 0 on success and 1 if the port is closed or any frame fails. After a failure it
        /// stops, and the frames already sent stay written. Each frame holds the two header bytes,
        /// an opcode, the address (high byte, low byte), the payload, and a crc8 over all the
        /// preceding bytes.
        /// </summary>
        private int SendEBikeWXramCmd(byte[] byEBikeBuf/* length 78 */) {
            int retVal = 0;

            //
            if (!ComPort.IsOpen) {
                return 1;
            }

            #region Send debug command

            ushort DataAddr = 0;
            byte len = 0;
            int j, sum, num, remain;
            byte[] cmd = new byte[14];

            cmd[0] = 0x46;
            cmd[1] = 0x54;
            cmd[2] = 0x32;  // write, 8 bytes
            // Stored in the shared command-ID field once, before any frame is sent; all the frames
            // of this transfer use the same ID.
            m_wCmdID = 0x1101;

            // The length is fixed at 78 and not taken from the buffer. Nine 8-byte frames cover
            // 0–71, one 4-byte frame covers 72–75 and one 2-byte frame covers 76–77. The 1-byte
            // step finds nothing left to send.
            remain = 78;
            num = remain / 8;
            for (sum = 0; sum < num; sum++) {
                DataAddr = (ushort)(sum * 8);
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 8; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                // The checksum covers bytes 0–12 and is stored in the last byte, 13.
                cmd[13] = crc8(cmd, 0, cmd.Length - 1);
                len = 14;

                // Copies the frame into the shared send buffer and records its description in
                // m_sFstartOfUart. The data length is len - 6, which is 8 payload bytes here. Mode
                // 1 and read flag 0 mark a RAM write.
                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x01;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                // Sends the frame with the true flag and the argument 3. Any nonzero result shows
                // the failing address and ends the whole transfer with 1.
                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }
            // Subtracts the bytes already sent: 78 - 9*8 = 6 remain.
            remain -= num << 3;

            //-------------------------
            num = remain / 4;
            if (num != 0) {
                // DataAddr still holds the start of the last full frame (64), so adding 8 gives
                // 72, the first byte not yet sent. This only works because at least one full frame
                // ran.
                DataAddr += 8;
                cmd[2] = 0x22;  // write, 4 bytes
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 4; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                // crc8 over bytes 0–8 of the shorter frame, stored at 9. The frame is sent as 10
                // bytes.
                cmd[9] = crc8(cmd, 0, 9);
                len = 10;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x01;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }
            remain -= num << 2;

            //-------------------------
            num = remain / 2;
            if (num != 0) {
                // Advances past the 4-byte frame, from 72 to 76. This step assumes that frame was
                // sent, which holds for the fixed length of 78.
                DataAddr += 4;
                cmd[2] = 0x12;  // write, 2 bytes
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 2; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                // The 2-byte frame's checksum covers bytes 0–6 and sits at 7, giving an 8-byte
                // frame.
                cmd[7] = crc8(cmd, 0, 7);
                len = 8;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x01;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }
            remain -= num << 1;

            //-------------------------
            num = remain / 1;
            // With 78 bytes, remain is 0 at this point, so this block does not run.
            if (num != 0) {
                DataAddr += 2;
                cmd[2] = 0x02;  // write, 1 byte
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 1; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                cmd[6] = crc8(cmd, 0, 6);
                len = 7;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x01;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }

            #endregion

            return retVal;
        }
        /// <summary>
        /// The same chunking and failure handling as SendEBikeWXramCmd, except for the flash
        /// opcodes 0x34, 0x24, 0x14 and 0x04, command ID 0x1102, and byUartDataMode 2.
        /// </summary>
        private int SendEBikeWFlashCmd(byte[] byEBikeBuf/* length 78 */) {
            int retVal = 0;

            //
            if (!ComPort.IsOpen) {
                return 1;
            }

            #region Send debug command

            ushort DataAddr = 0;
            byte len = 0;
            int j, sum, num, remain;
            byte[] cmd = new byte[14];

            cmd[0] = 0x46;
            cmd[1] = 0x54;
            cmd[2] = 0x34;  // write, 8 bytes
            m_wCmdID = 0x1102;

            remain = 78;
            num = remain / 8;
            for (sum = 0; sum < num; sum++) {
                DataAddr = (ushort)(sum * 8);
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 8; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                cmd[13] = crc8(cmd, 0, cmd.Length - 1);
                len = 14;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                // Mode 2 marks a flash transfer in the frame description; the RAM writer uses 1.
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x02;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }
            remain -= num << 3;

            //-------------------------
            num = remain / 4;
            if (num != 0) {
                DataAddr += 8;
                cmd[2] = 0x24;  // write, 4 bytes
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 4; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                cmd[9] = crc8(cmd, 0, 9);
                len = 10;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x02;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }
            remain -= num << 2;

            //-------------------------
            num = remain / 2;
            if (num != 0) {
                DataAddr += 4;
                cmd[2] = 0x14;  // write, 2 bytes
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 2; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                cmd[7] = crc8(cmd, 0, 7);
                len = 8;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x02;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }
            remain -= num << 1;

            //-------------------------
            num = remain / 1;
            if (num != 0) {
                DataAddr += 2;
                cmd[2] = 0x04;  // write, 1 byte
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                for (j = 0; j < 1; j++) {
                    cmd[5 + j] = byEBikeBuf[DataAddr + j];
                }
                cmd[6] = crc8(cmd, 0, 6);
                len = 7;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = (byte)(len - 6);
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x02;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x00;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }
            }

            #endregion

            return retVal;
        }
        /// <summary>
        /// Reads 128 bytes from flash or RAM, depending on the checkbox. On success it decodes them
        /// into the config and refreshes both e-bike controls. It also saves the raw bytes and
        /// checks them against a reference file. It returns the read method's result and sets the
        /// status label in every case.
        /// </summary>
        private int SendEBikeReadBackCmd() {
            int retVal = 0;

            //
            if (!ComPort.IsOpen) {
                MessageBox.Show("Please open port!", "Information");
                return 1;
            }

            //
            ComPort.DiscardInBuffer();
            ComPort.DiscardOutBuffer();

            byte[] backBuf = new byte[128];

            // IsChecked is a nullable bool, so an indeterminate state counts as unchecked and
            // selects the RAM read.
            if (ckBox_WriteToFlash.IsChecked == true) {
                retVal = SendEBikeRFlashCmd(backBuf);
            }
            else {
                retVal = SendEBikeRXramCmd(backBuf);
            }

            if (retVal == 0) {
                // The config is decoded first, and then each control's SetParams and
                // UpdateParamsToUI are called, in that order, for m_ucEBike and then m_ucEBike2.
                ConvertBufToParams(backBuf);
                m_ucEBike.SetParams();
                m_ucEBike.UpdateParamsToUI();
                m_ucEBike2.SetParams();
                m_ucEBike2.UpdateParamsToUI();

                //
                String sFileName;
                sFileName = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\Read_FUEBK.bin";
                // Saves the raw 128 bytes, the unused tail included, under the application's
                // UserConfigFile folder.
                WriteBuf2Bin(true, backBuf, sFileName);

                //
                String binFileName = AppDomain.CurrentDomain.BaseDirectory + @"UserConfigFile\Debug_FUEBK.bin";
                byte[] srcbuf = new byte[backBuf.Length];
                // The reference buffer has the same 128-byte length as backBuf, so both CRC16
                // values cover the same number of bytes. Any difference, even in bytes the decoder
                // ignores, reports "Verify failed".
                ReadEfuseFromBin(binFileName, srcbuf);
                ushort fileChkSum = crc16(srcbuf, srcbuf.Length);
                ushort eepChkSum = crc16(backBuf, backBuf.Length);
                if (fileChkSum != eepChkSum) {
                    label_status.Content = "Verify failed";
                }
                else {
                    label_status.Content = "Read back succeeded";
                }
            }
            else {
                label_status.Content = "Read back failed";
            }

            return retVal;
        }
        /// <summary>
        /// Fills byRecvBuf from device RAM in 8-byte reads, so a 128-byte buffer takes 16 requests
        /// at addresses 0, 8, ... 120. A trailing remainder of fewer than 8 bytes would not be
        /// read. It returns 1 if the port is closed or a request fails; the bytes copied before a
        /// failure stay in the buffer.
        /// </summary>
        private int SendEBikeRXramCmd(byte[] byRecvBuf/* length 128 */) {
            int retVal = 0;

            //
            if (!ComPort.IsOpen) {
                return 1;
            }

            #region Send debug command

            ushort DataAddr = 0;
            byte len = 0;
            int j, sum, num, remain;
            // A read request has no payload: two header bytes, the opcode, the address high and
            // low bytes, and the crc8 over those five bytes.
            byte[] cmd = new byte[6];

            cmd[0] = 0x46;
            cmd[1] = 0x54;
            cmd[2] = 0x33;  // read, 8 bytes
            m_wCmdID = 0x0101;

            remain = byRecvBuf.Length;
            num = remain / 8;
            for (sum = 0; sum < num; sum++) {
                DataAddr = (ushort)(sum * 8);
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                cmd[5] = crc8(cmd, 0, cmd.Length - 1);
                len = (byte)cmd.Length;

                Array.Copy(cmd, m_bySendBuffer, len);
                // The description asks for 8 data bytes, with read flag 1 and mode 1 for RAM.
                m_sParamCfg.m_sFstartOfUart.byDataLen = 0x08;
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x01;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x01;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }

                // The reply's payload is taken from m_byReceBuffer starting at offset 5, the same
                // position the payload has in a write frame. It is copied to the matching address
                // in byRecvBuf.
                for (j = 0; j < 8; j++) {
                    byRecvBuf[DataAddr + j] = m_byReceBuffer[5 + j];
                }

                // Logs each chunk's address and its 8 bytes in hex to the debugger output.
                String str = String.Format("addr:0x{0:X4}, data:{1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2}", DataAddr, byRecvBuf[DataAddr], byRecvBuf[DataAddr + 1], byRecvBuf[DataAddr + 2], byRecvBuf[DataAddr + 3], byRecvBuf[DataAddr + 4], byRecvBuf[DataAddr + 5], byRecvBuf[DataAddr + 6], byRecvBuf[DataAddr + 7]);
                OutputDebugString(str);
            }

            #endregion

            return retVal;
        }
        /// <summary>
        /// The same as SendEBikeRXramCmd, except for read opcode 0x35, command ID 0x0102 and
        /// byUartDataMode 2 (flash). This version writes no debug log.
        /// </summary>
        private int SendEBikeRFlashCmd(byte[] byRecvBuf/* length 128 */) {
            int retVal = 0;

            //
            if (!ComPort.IsOpen) {
                return 1;
            }

            #region Send debug command

            ushort DataAddr = 0;
            byte len = 0;
            int j, sum, num, remain;
            byte[] cmd = new byte[6];

            cmd[0] = 0x46;
            cmd[1] = 0x54;
            cmd[2] = 0x35;  // read, 8 bytes
            m_wCmdID = 0x0102;

            remain = byRecvBuf.Length;
            num = remain / 8;
            for (sum = 0; sum < num; sum++) {
                DataAddr = (ushort)(sum * 8);
                cmd[3] = (byte)(DataAddr >> 8);
                cmd[4] = (byte)(DataAddr & 0x00FF); // data addr
                cmd[5] = crc8(cmd, 0, cmd.Length - 1);
                len = (byte)cmd.Length;

                Array.Copy(cmd, m_bySendBuffer, len);
                m_sParamCfg.m_sFstartOfUart.byDataLen = 0x08;
                m_sParamCfg.m_sFstartOfUart.byUartDataMode = 0x02;
                m_sParamCfg.m_sFstartOfUart.byReadFlag = 0x01;
                m_sParamCfg.m_sFstartOfUart.wDataAddr = DataAddr;

                retVal = SendDebugCmdReal(m_bySendBuffer, (ushort)len, true, 3);
                if (retVal != 0) {
                    MessageBox.Show("Send command failed. Addr: " + DataAddr);
                    return 1;
                }

                for (j = 0; j < 8; j++) {
                    byRecvBuf[DataAddr + j] = m_byReceBuffer[5 + j];
                }
            }

            #endregion

            return retVal;
        }
        /// <summary>
        /// Builds one 6-byte frame with opcode 0x09 and the two ASCII bytes shown, then writes it
        /// straight to ComPort. It bypasses SendDebugCmdReal, so no reply is awaited or checked. It
        /// returns 0 once the write call returns, and 1 only when the port is closed.
        /// </summary>
        private int SendEBikeRunCmd() {
            int retVal = 0;

            //
            if (!ComPort.IsOpen) {
                return 1;
            }

            #region Send debug command

            byte[] cmd = new byte[6];

            cmd[0] = 0x46;
            cmd[1] = 0x54;
            cmd[2] = 0x09;
            cmd[3] = 0x52; // 'R'
            cmd[4] = 0x4D; // 'M'
            // Same checksum rule as the other frames: crc8 over bytes 0–4, stored in the last
            // byte.
            cmd[5] = crc8(cmd, 0, cmd.Length - 1);

            ComPort.Write(cmd, 0, cmd.Length);

            #endregion

            return retVal;
        }
    }
}
