using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity.Debug;
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MiniDtu_Pro.Tool
{
    /// <summary>
    /// 调试日志工具
    /// </summary>
    class UIUtil
    {
        /// <summary>
        /// 加入调试日志队列(任意线程)，由 debugRecordShowM 显示
        /// </summary>
        public static void AddDebugText(string str, Brush brush)
        {
            DebugRecord record = new DebugRecord();
            record.str = str;
            // DebugRecord holds only a SolidColorBrush, so gradient brushes and null both fall
            // back to black.
            record.solidColorBrush = brush as SolidColorBrush ?? Brushes.Black;
            // This only queues the record and never touches a control, which is why any thread may
            // call it.
            UtilParam.ringBufferDebugRecord.Enqueue(record);
        }

        /// <summary>
        /// 追加一段指定颜色的文本(UI线程)
        /// </summary>
        public static void AppendColoredText(RichTextBox richTextBox, string str, Brush brush)
        {
            Paragraph paragraph = new Paragraph(new Run(str) { Foreground = brush });
            // Zero margin removes the default space between paragraphs, so appended pieces sit
            // directly below each other.
            paragraph.Margin = new System.Windows.Thickness(0);
            richTextBox.Document.Blocks.Add(paragraph);
        }

        /// <summary>
        /// 写入日志文件，失败时返回 true
        /// </summary>
        public static bool WriteDebugRecToFile(string str)
        {
            try
            {
                UtilParam.sr.WriteLine(str);
                UtilParam.sr.Flush();
                // The result is inverted: false means written, true means failed.
                return false;
            }
            catch (Exception)
            {
                // Any exception counts as failure, including a writer that was never opened.
                return true;
            }
        }
    }
}
