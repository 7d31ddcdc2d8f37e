/*
 * A RichTextBox subclass with only an empty constructor, so it behaves exactly like the base WPF
 * control wherever it is placed.
 */
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity.Debug;
using MiniDtu_Pro.Entity.Queue;
using MiniDtu_Pro.Service;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
namespace MiniDtu_Pro.Component
{
    public class CustomRichTextBox : RichTextBox
    {
        public CustomRichTextBox()
        {
        }
    }
}
