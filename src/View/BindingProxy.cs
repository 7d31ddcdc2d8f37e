/*
 * A Freezable that carries one Data dependency property. A value or binding set on a resource
 * instance can then be reached by bindings that cannot see the data context directly.
 */
using System.Windows;

namespace MiniDtu_Pro.View
{
    /// <summary>
    /// 用于直接绑定GLOBAL属性的静态资源
    /// </summary>
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this factory to create blank copies when cloning.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        //公开一个绑定对象的属性
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // 使用DependencyProperty作为绑定对象的后备存储。启用动画、样式、绑定等。
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));
    }
}
