using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Threading;

namespace ComTalk.Tests
{
    /// <summary>
    /// Mono has no WPF. ComTalkModule binds two pages by type, so registering them loads
    /// PresentationFramework's Page and the control types of the pages' fields; WaveLenthTuningControl
    /// and SHGAutoTrackingControl build hidden TextBoxes as one-way binding targets. Under Mono this
    /// test assembly stands in for PresentationFramework with those few types below (test helpers,
    /// not WPF): empty ones to register the pages (never to build one), and a TextBox whose one-way
    /// binding copies its source property on the dispatcher of the thread that built it and raises TextChanged.
    /// </summary>
    static class WpfTypes
    {
        public static void Provide()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                new AssemblyName(args.Name).Name == "PresentationFramework" ? typeof(WpfTypes).Assembly : null;
        }
    }
}

namespace System.Windows
{
    public class FrameworkElement
    {
        readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        INotifyPropertyChanged source;
        PropertyChangedEventHandler changed;

        /// <summary>One bound property per element; binding again replaces it. A missing source property leaves the text as it is, as WPF does.</summary>
        public Data.BindingExpressionBase SetBinding(DependencyProperty dp, Data.BindingBase binding)
        {
            if (source != null)
                source.PropertyChanged -= changed;
            var bound = (Data.Binding)binding;
            var property = bound.Source.GetType().GetProperty(bound.Path.Path);
            if (property == null)
                return null;
            Action transfer = () => Transfer(Convert.ToString(property.GetValue(bound.Source), CultureInfo.GetCultureInfo("en-US")));
            changed = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == property.Name)
                {
                    if (dispatcher.CheckAccess()) transfer();
                    else dispatcher.BeginInvoke(DispatcherPriority.DataBind, transfer);
                }
            };
            source = bound.Source as INotifyPropertyChanged;
            if (source != null)
                source.PropertyChanged += changed;
            transfer();
            return null;
        }

        protected virtual void Transfer(string value) { }
    }

    public class PropertyPath
    {
        public PropertyPath(string path, params object[] pathParameters) { Path = path; }

        public string Path { get; set; }
    }
}

namespace System.Windows.Data
{
    public enum BindingMode { TwoWay, OneWay, OneTime, OneWayToSource, Default }

    public class BindingExpressionBase { }

    public class BindingBase { }

    public class Binding : BindingBase
    {
        public Binding() { }

        public Binding(string path) { Path = new PropertyPath(path); }

        public object Source { get; set; }
        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class TextBoxBase : FrameworkElement
    {
        public event TextChangedEventHandler TextChanged;

        protected void OnTextChanged() { TextChanged?.Invoke(this, new TextChangedEventArgs()); }
    }
}

namespace System.Windows.Controls
{
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : EventArgs { }

    public class TextBox : Primitives.TextBoxBase
    {
        public static readonly DependencyProperty TextProperty = null;   // one property is bound: Text

        public string Text { get; private set; } = "";

        protected override void Transfer(string value)
        {
            if (value == Text)
                return;
            Text = value;
            OnTextChanged();
        }
    }

    public class Page { }
    public class Button { }
    public class ComboBox { }
    public class DataGrid { }
    public class Grid { }
    public class GroupBox { }
    public class Label { }
    public class TextBlock { }
}
