// Stand-in for Caliburn.Micro's WPF ViewModelBinder, which no package registry serves (only
// Caliburn.Micro.Core is). Bind makes the view model the view's DataContext and joins each named
// element to the view model member of the same name, by the conventions the program's views use:
// a button calls the method of its name, enabled by the Can<Name> property where there is one;
// a TextBlock shows the property, a TextBox edits it (with the view model's validation); a
// ComboBox lists it, its selected item bound to Selected<Name less its plural s>.
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            var element = view as FrameworkElement;
            if (element == null) return;
            element.DataContext = viewModel;
            Join(viewModel, element);
        }

        static void Join(object viewModel, DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                var named = child as FrameworkElement;
                if (named != null && !string.IsNullOrEmpty(named.Name))
                    Convention(viewModel, named);
                Join(viewModel, child);
            }
        }

        static void Convention(object viewModel, FrameworkElement element)
        {
            var type = viewModel.GetType();
            string name = element.Name;
            MethodInfo action = type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
            if (action != null && element is ButtonBase)
            {
                ((ButtonBase)element).Click += (s, e) => action.Invoke(viewModel, null);
                if (type.GetProperty("Can" + name) != null)
                    element.SetBinding(UIElement.IsEnabledProperty, new Binding("Can" + name));
                return;
            }
            PropertyInfo property = type.GetProperty(name);
            if (property == null) return;
            if (element is TextBlock)
                element.SetBinding(TextBlock.TextProperty, new Binding(name) { Mode = BindingMode.OneWay });
            else if (element is TextBox)
                element.SetBinding(TextBox.TextProperty, new Binding(name) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, ValidatesOnDataErrors = true });
            else if (element is Selector)
            {
                element.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(name) { Mode = BindingMode.OneWay });
                string selected = "Selected" + name.TrimEnd('s');
                if (type.GetProperty(selected) != null)
                    element.SetBinding(Selector.SelectedItemProperty, new Binding(selected) { Mode = BindingMode.TwoWay });
            }
        }
    }
}
