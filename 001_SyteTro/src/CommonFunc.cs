/*
 * Shared helpers with no state of their own: Win32 imports for debug output and INI reading, a
 * base-36 string counter, a recursive walker that recolors NumericUpDown controls hosted inside
 * WPF panels, and a converter from hex text to a byte array. Because nothing is shared between
 * them, the helpers can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Prod_SyteTro
{
    public class CommonFunc
    {
        /// <summary>
        /// 向系统輸出字串(通常作为调试用途)
        /// </summary>
        /// <param name="message">输出訊息</param>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// 取得ini资料
        /// </summary>
	    [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retval, int size, string filePath);

        /// <summary>
        /// Binds the same kernel32 export as the overload above, but fills a raw byte array instead
        /// of a StringBuilder.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public static extern int GetPrivateProfileString(
            string section,
            string key,
            string defVal,
            Byte[] retVal,
            int size,
            string filePath);

        /// <summary>
        /// 读取ini档
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileSection(string lpAppName, byte[] lpReturnedString, ushort nSize, string lpFileName);

        /// <summary>
        /// HID资料累加1: 取ASCII码为基准，采用Base36方式进行累加
        /// </summary>
        public static string IncrementBase36(string s)
        {
            string baseString = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";//36个字符，进位规则是36即进1位,所以说是Base36
            // Upper-casing first lets lower-case input match the alphabet, so "a1" becomes "A2".
            s = s.ToUpper();

            // Only the last character is stepped; everything before it is kept unless a carry is
            // needed.
            char LastChar = s[s.Length - 1];
            string LeftChar = s.Substring(0, s.Length - 1);
            // Below 'Z' (index 35) the last character simply moves to the next symbol. At 'Z' it
            // wraps to '0' and the increment is carried into the prefix by recursion, so "A9Z"
            // becomes "AA0".
            if (baseString.IndexOf(LastChar) < 35)
            {
                LastChar = baseString[baseString.IndexOf(LastChar) + 1];
                return LeftChar + LastChar;
            }
            else
                return IncrementBase36(LeftChar) + '0';
        }

        /// <summary>
        /// 遍历WPF控件集合(含GroupBox与StackPanel内层)，将WindowsFormsHost内的NumericUpDown改为指定的前景色
        /// </summary>
        /// <param name="uiControls">WPF UI Edit Control</param>
        /// <param name="color">Brush Color</param>
        public static void SetForeColor(UIElementCollection uiControls, System.Drawing.Color color)
        {
            // Recurses into nested containers, so every NumericUpDown under the given collection
            // is recolored whatever its depth.
            foreach (var control in uiControls)
            {
                if (control is System.Windows.Forms.Integration.WindowsFormsHost)
                {
                    // The hosted WinForms child is cast with as, and the color is set on the
                    // NumericUpDown itself rather than on the WPF host.
                    var NumericUpDownControl = ((System.Windows.Forms.Integration.WindowsFormsHost)control).Child as System.Windows.Forms.NumericUpDown;
                    NumericUpDownControl.ForeColor = color;
                }
                else if (control is GroupBox)
                {
                    // A GroupBox is searched only when its content is a StackPanel; elements of
                    // any other type are passed over.
                    if (((GroupBox)control).Content is StackPanel)
                    {
                        var Content1 = ((GroupBox)control).Content as StackPanel;
                        SetForeColor(Content1.Children, color);
                    }
                }
                else if (control is StackPanel)
                {
                    SetForeColor(((StackPanel)control).Children, color);
                }
            }
        }
        /// <summary>
        /// 转换Hex字串 =>buffer数组
        /// </summary>
        public byte[] ConvertHexText2Buf(string hexText)
        {
            // Spaces are removed so that input like "AB 0C" parses the same as "AB0C".
            hexText = hexText.Replace(" ", "");

            if ((hexText.Length % 2) != 0)
            {
                // For odd-length input a '0' goes before the last digit, so "ABC" becomes "AB0C"
                // and yields 0xAB, 0x0C.
                hexText = hexText.Substring(0, hexText.Length - 1) + "0" + hexText.Substring(hexText.Length - 1, 1);
            }

            List<string> ls = new List<string>();

            // Splits the text into two-character pairs, one pair per output byte.
            for (int i = 0; i < hexText.Length; i += 2)
            {
                ls.Add(hexText.Substring(i, 2));
            }

            byte[] toSendBytes = new byte[ls.Count];

            for (int i = 0; i < ls.Count; i++)
            {
                // Each pair is read as base 16 and narrowed to a byte.
                toSendBytes[i] = (byte)(Convert.ToInt32(ls[i], 16));
            }

            return toSendBytes;
        }
    }
}
