/*
 * Lets the user type a raw command as hex bytes, keeps the text grouped in pairs and can append a
 * CRC to it. GetCmdList turns the typed text into bytes through CommonFunc.ConvertHexText2Buf.
 * btn_CalcCRC_Click passes those bytes to mainWindow's crc16 or crc8 and writes the result back
 * into the same box. The enable check box and SetSpecCmdEn keep m_SpecCmdEnFlag in step,
 * GetSpecCmdEn exposes it, and SetRecvCmdText shows text supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO.Ports;

using Microsoft;
using Microsoft.Win32;


namespace Prod_SyteTro
{
    /// <summary>
    /// WindowSpecialCmd.xaml 的交互逻辑
    /// </summary>
    public partial class WindowSpecialCmd : Window
    {
        /// <summary>
        /// Set to 1 by the Checked handler and to 0 by the Unchecked handler.
        /// </summary>
        private int m_SpecCmdEnFlag = 0;
        private MainWindow mainWindow;

        public WindowSpecialCmd()
        {
            InitializeComponent();
            mainWindow = (MainWindow)Application.Current.MainWindow;
            InitSendCmd();
        }
        private void InitSendCmd()
        {
            textBox_SendCmd.Text = "46 54 08 50 45 DD 75";
        }

        public List<byte[]> GetCmdList()
        {
            // The list always holds one entry: the whole box as a single byte array, with spaces
            // removed first.
            List<byte[]> listData = new List<byte[]>();

            CommonFunc commonFunc = new CommonFunc();
            string cmdStr = "";

            cmdStr = textBox_SendCmd.Text;
            cmdStr = cmdStr.Replace(" ", "");
            byte[] readParams = commonFunc.ConvertHexText2Buf(cmdStr);
            listData.Add(readParams);

            return listData;
        }

        public void SetRecvCmdText(string text)
        {
            textBox_RecvCmd.Text = text;
        }

        public int GetSpecCmdEn()
        {
            return m_SpecCmdEnFlag;
        }

        public void SetSpecCmdEn(int flag)
        {
            m_SpecCmdEnFlag = flag;

            // A flag of 1 also checks the box, which fires checkBox_Enable_Checked and sets the
            // field to 1 again.
            if (m_SpecCmdEnFlag == 1)
                checkBox_Enable.IsChecked = true;
            else
                return;
        }

        private void checkBox_Enable_Checked(object sender, RoutedEventArgs e)
        {
            m_SpecCmdEnFlag = 1;
        }

        private void checkBox_Enable_Unchecked(object sender, RoutedEventArgs e)
        {
            m_SpecCmdEnFlag = 0;
        }

        private void textBox_SendCmd_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            string originModelText = textBox.Text;
            if (originModelText == "")
                return;

            int textLength;

            // Only the last character is tested, through its Encoding.Default bytes. A space fails
            // the test too, so spaces in the box come only from the regrouping below.
            byte[] bytes = Encoding.Default.GetBytes(originModelText);
            byte lastByte = bytes[bytes.Length - 1];
            if ((lastByte < '0')
                || ((lastByte > '9') && (lastByte < 'A'))
                || ((lastByte > 'F') && (lastByte < 'a'))
                || (lastByte > 'f'))
            {
                // Drops the last byte and moves the caret to the end; assigning Text raises
                // TextChanged again, and the shorter text then passes.
                originModelText = Encoding.Default.GetString(bytes, 0, bytes.Length - 1);
                textBox.Text = originModelText;
                textBox.CaretIndex = originModelText.Length;
                //use may input err data, need remove it.;
            }
            else
            {
                originModelText = originModelText.Replace(" ", "");
                textLength = originModelText.Length;
                char[] textChar = new char[textLength];
                // Two digits or fewer are left alone; longer text is regrouped, so ABC becomes AB
                // C and ABCD becomes AB CD, and the regrouped text maps to itself on the next
                // pass.
                if (textLength > 2)
                {
                    originModelText.CopyTo(0, textChar, 0, textLength);
                    originModelText = "";
                    for (int i = 0; i < textLength; i++)
                    {
                        if ((i % 2 == 0) && (i != 0))
                            originModelText += " ";
                        originModelText = originModelText + textChar[i];
                    }
                    textBox.Text = originModelText;
                    textBox.CaretIndex = originModelText.Length;
                }
            }
        }

        private void btn_CalcCRC_Click(object sender, RoutedEventArgs e)
        {
            if (textBox_SendCmd.Text == "")
                return;

            int i, j;
            ushort crcValue = 0;
            string cmdStr;

            List<byte[]> listData = GetCmdList();
            if (listData.Count <= 0)
                return;

            i = 0;
            cmdStr = "";

            byte[] cmdData = listData[i];
            // Each byte is written as two hex digits and a space. A CRC16 of 0x1234 is then
            // appended as 12 34, high byte first, while the CRC8 branch appends only the low byte.
            if (radioBtn_CRC16.IsChecked == true)
            {
                crcValue = mainWindow.crc16(cmdData, cmdData.Length);
                for (j = 0; j < cmdData.Length; j++)
                    cmdStr = cmdStr + cmdData[j].ToString("X2") + " ";
                cmdStr += string.Format("{0:X2} {1:X2}", crcValue >> 8, crcValue & 0xFF);
            }
            else
            {
                crcValue = mainWindow.crc8(cmdData, 0, cmdData.Length);
                for (j = 0; j < cmdData.Length; j++)
                    cmdStr = cmdStr + cmdData[j].ToString("X2") + " ";
                cmdStr += string.Format("{0:X2}", crcValue & 0xFF);
            }

            // Replaces the box's contents, which runs the TextChanged handler; the text is already
            // in paired form, so it stays as built.
            textBox_SendCmd.Text = cmdStr;
        }
    }
}
