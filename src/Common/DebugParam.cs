/*
 * Holds one process-wide static counter, readCount, starting at zero.
 */
using MiniDtu_Pro.Entity.Queue;
using System.Windows;
using System.Windows.Controls;

namespace MiniDtu_Pro.Common
{
    class DebugParam
    {
        public static int readCount;
    }
}
