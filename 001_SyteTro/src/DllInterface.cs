/*
 * Declares native entry points in FTEncDecProvider.dll. DecryptF reads a Unicode string and fills
 * a StringBuilder, and DecryptB works on byte arrays; both take a length and a flag.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;

using Microsoft.Win32;

namespace Prod_SyteTro
{
    class DllInterface
    {
        [DllImport("FTEncDecProvider.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int DecryptF(string lpszEnc, StringBuilder lpszDec, int len, int flag);

        [DllImport("FTEncDecProvider.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int DecryptB(byte[] lpszEnc, byte[] lpszDec, int len, int flag);
    }
}
