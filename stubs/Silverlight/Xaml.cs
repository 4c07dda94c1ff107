// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: it applies the root's
// attributes to the component, creates the child elements, converts attribute text, hooks the
// events that attributes name to the component's methods and registers the x:Name elements.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static void Load(object component, XElement root)
        {
            Apply(component, root, component);
        }

        private static void Apply(object target, XElement element, object component)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                EventInfo evt = target.GetType().GetEvent(name);
                if (attribute.Name == x + "Name")
                {
                    ((FrameworkElement)component).Names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == x)
                {
                    continue;
                }
                else if (evt != null)
                {
                    MethodInfo method = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, component, method));
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            // Property elements, whose names hold a dot, are skipped, and child types are found by
            // local name in this assembly alone; Silverlight's parser reads property elements and
            // resolves the XML namespace.
            foreach (XElement child in element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                Type type = typeof(Xaml).Assembly.GetTypes().First(t => t.Name == child.Name.LocalName && typeof(UIElement).IsAssignableFrom(t));
                UIElement created = (UIElement)Activator.CreateInstance(type);
                Apply(created, child, component);
                if (target is Panel panel)
                {
                    panel.Children.Add(created);
                }
                else
                {
                    target.GetType().GetProperty("Content").SetValue(target, created);
                }
            }
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(double))
            {
                return double.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Thickness))
            {
                double[] v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return v.Length == 1 ? new Thickness(v[0]) : new Thickness(v[0], v[1], v[2], v[3]);
            }
            // Only colour names defined in this stub's Colors become brushes; Silverlight also
            // accepts forms such as #FFFF0000.
            if (type == typeof(Brush))
            {
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(text).GetValue(null));
            }
            return text;
        }
    }
}
