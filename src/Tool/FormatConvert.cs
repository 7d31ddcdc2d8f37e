using System;
using System.Text;

namespace MiniDtu_Pro.Tool
{
    /// <summary>
    /// 16进制格式转换
    /// </summary>
    class FormatConvert
    {
        /// <summary>
        /// 16进制字符串(可含空格)转字节数组，非法字符抛出 FormatException
        /// </summary>
        public static byte[] StrToHexByte(string hexString)
        {
            // Only spaces are removed, so "0A 1B" gives two bytes. A tab, dash or other non-hex
            // character makes Convert.ToByte throw FormatException.
            hexString = hexString.Replace(" ", "");
            // An odd count is rejected instead of dropped: with "ABC", Length / 2 is 1, so the
            // last digit would be silently lost.
            if (hexString.Length % 2 != 0) throw new FormatException("hex length");
            byte[] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// 字节数组转16进制字符串(空格分隔)
        /// </summary>
        public static string ByteToHexStrTrim(byte[] bytes, int len)
        {
            // The capacity covers two digits and one space per byte. len must not exceed
            // bytes.Length, and a len of 0 gives "".
            StringBuilder sb = new StringBuilder(len * 3);
            for (int i = 0; i < len; i++)
            {
                if (i > 0) sb.Append(' ');
                sb.Append(bytes[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
