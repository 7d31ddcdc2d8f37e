/*
 * Pairs one line of debug log text with the brush used to colour it.
 */
using System.Windows.Media;

namespace MiniDtu_Pro.Entity.Debug
{
    class DebugRecord
    {
        public string str;
        public SolidColorBrush solidColorBrush;
    }
}
