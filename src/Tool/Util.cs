using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;

namespace MiniDtu_Pro.Tool
{
    /// <summary>
    /// 通用工具
    /// </summary>
    class Util
    {
        private static int saveStampCnt = 0;

        /// <summary>
        /// 等待指定毫秒数(各等待循环按每单位约1ms计时，Sleep 的系统时钟精度不够，故用计时器)
        /// </summary>
        public static void delayMs(double ms)
        {
            // Sleep(0) only yields the rest of the time slice, so the loop keeps a core busy for
            // the whole wait. An ms of zero or less returns at once.
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalMilliseconds < ms)
            {
                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// 当前时间戳(ms)
        /// </summary>
        public static long GetCurrentTimestamp()
        {
            // The Unix milliseconds are UTC-based, so the value does not change with the local
            // time zone.
            return DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 当前时间(不含日期)
        /// </summary>
        public static string getCurTimeNoDate()
        {
            return DateTime.Now.ToString("HH:mm:ss.fff");
        }

        /// <summary>
        /// 深拷贝(对象需可序列化)
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            // Both steps use BinaryFormatter, so every type in the object graph must be
            // [Serializable], or Serialize throws.
            return (T)BytesToObject(ObjectToBytes(obj));
        }

        /// <summary>
        /// 对象序列化为字节数组
        /// </summary>
        public static byte[] ObjectToBytes(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                // ToArray copies only the bytes written, not the stream's spare capacity.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 字节数组反序列化为对象(空数组时抛出异常)
        /// </summary>
        public static object BytesToObject(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }

        /// <summary>
        /// 字节数组转16进制字符串(无分隔)
        /// </summary>
        public static string ByteToHexStr(byte[] bytes, int len)
        {
            // Gives two digits per byte with no separator, e.g. {0x0A, 0xFF} gives "0AFF". len
            // must not exceed bytes.Length.
            StringBuilder sb = new StringBuilder(len * 2);
            for (int i = 0; i < len; i++)
            {
                sb.Append(bytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 16进制字符串转字节数组
        /// </summary>
        public static byte[] StrToHexByte(string hexString)
        {
            return FormatConvert.StrToHexByte(hexString);
        }

        /// <summary>
        /// 按长度切分字符串
        /// </summary>
        public static string[] SplitByLen(string str, int len)
        {
            // Rounds up, so 10 characters with len 4 give "abcd", "efgh", "ij". An empty string
            // gives an empty array, and len 0 divides by zero.
            string[] arr = new string[(str.Length + len - 1) / len];
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = str.Substring(i * len, Math.Min(len, str.Length - i * len));
            }
            return arr;
        }

        /// <summary>
        /// 本机串口列表
        /// </summary>
        public static string[] getComPort()
        {
            string[] ports = SerialPort.GetPortNames();
            // Array.Sort compares strings as text, so "COM10" comes before "COM2".
            Array.Sort(ports);
            return ports;
        }

        /// <summary>
        /// 程序编译时间
        /// </summary>
        public static string GetLastCompileTime()
        {
            // Reports the assembly file's last write time, so copying or touching the file changes
            // the result.
            return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 保存日志用的文件名时间戳(每次调用都不同)
        /// </summary>
        public static string GetSaveFileTimestamp()
        {
            // The counter keeps names distinct when two calls fall in the same millisecond.
            // Interlocked makes that hold across threads.
            return DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "_" + Interlocked.Increment(ref saveStampCnt);
        }

        /// <summary>
        /// 文件是否被占用
        /// </summary>
        public static bool IsFileLocked(string path)
        {
            if (!File.Exists(path)) return false;
            try
            {
                // FileShare.None fails while any other handle is open. The probe handle is closed
                // at once, so the answer can be stale by the time the caller opens the file.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                // Only IOException counts as locked; UnauthorizedAccessException reaches the
                // caller.
                return true;
            }
        }
    }
}
