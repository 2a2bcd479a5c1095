using System;
using System.Reflection;
using System.Reflection.Emit;

namespace ComTalk.Tests
{
    /// <summary>
    /// Mono has no WPF. ComTalkModule binds two pages by type, so registering them loads
    /// PresentationFramework's Page and the control types of the pages' fields: this gives Mono
    /// empty types of those names, enough to register the pages (never to build one).
    /// </summary>
    static class WpfTypes
    {
        static readonly string[] Controls = { "Page", "Button", "ComboBox", "DataGrid", "Grid", "GroupBox", "Label", "TextBlock", "TextBox" };

        public static void Provide()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                if (new AssemblyName(args.Name).Name != "PresentationFramework")
                    return null;
                var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run).DefineDynamicModule("PresentationFramework");
                foreach (var name in Controls)
                    module.DefineType("System.Windows.Controls." + name, TypeAttributes.Public).CreateType();
                return module.Assembly;
            };
        }
    }
}
