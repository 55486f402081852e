/*
 * Binds the direct child controls of a settings panel to one object's properties, so edits made in
 * the panel write straight into that object.
 */
using System.Windows.Forms;

namespace Zennenex.WaferDetect.Common
{
    public static class ControlExtensions
    {
        /// <summary>
        /// 将Tag为属性名的子控件双向绑定到数据源的该属性，替换之前的绑定
        /// </summary>
        public static void BindingDataSource(this Control parent, object dataSource)
        {
            foreach (Control control in parent.Controls)
            {
                var name = control.Tag as string;
                // Only direct children are visited, not nested ones; a control with no string Tag,
                // or with a Tag that names no property, is left as it is.
                if (name == null || dataSource.GetType().GetProperty(name) == null) continue;
                control.DataBindings.Clear();
                // NumericUpDown binds its Value and any other control its Text; formatting is on,
                // so the text is converted to the property's type.
                control.DataBindings.Add(control is NumericUpDown ? "Value" : "Text", dataSource, name, true,
                    DataSourceUpdateMode.OnPropertyChanged);
            }
        }
    }
}
