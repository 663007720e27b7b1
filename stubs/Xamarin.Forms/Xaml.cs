// Stand-in for Xamarin.Forms.Xaml: loads the embedded XAML onto its page at run time.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml;

public enum XamlCompilationOptions { Compile }

public sealed class XamlCompilationAttribute : Attribute
{
    /// <summary>
    /// The options are discarded; Xamarin.Forms with Compile turns XAML into code at build time,
    /// while here LoadFromXaml parses it at run time.
    /// </summary>
    public XamlCompilationAttribute(XamlCompilationOptions options) { }
}

public static class Extensions
{
    static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

    public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
    {
        Assembly assembly = callingType.Assembly;
        Fill(view, view, XDocument.Load(assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().Single(n => n.EndsWith("." + callingType.Name + ".xaml")))).Root);
        if (view is BindableObject bindable && bindable.BindingContext != null)
            bindable.BindingContext = bindable.BindingContext;
        return view;
    }

    static object Create(object root, XElement element)
    {
        string ns = element.Name.NamespaceName;
        object value = Activator.CreateInstance(ns.StartsWith("clr-namespace:")
            ? root.GetType().Assembly.GetType(ns.Substring(14) + "." + element.Name.LocalName)
            : typeof(Page).Assembly.GetType("Xamarin.Forms." + element.Name.LocalName));
        Fill(root, value, element);
        return value;
    }

    static void Fill(object root, object target, XElement element)
    {
        Type type = target.GetType();
        ResourceDictionary resources = Application.Current.Resources;
        foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
        {
            string text = attribute.Value;
            PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
            EventInfo @event = type.GetEvent(attribute.Name.LocalName);
            Match markup = Regex.Match(text, @"^\{(\w+) (\w+)(?:, Converter=\{StaticResource (\w+)\})?\}$");
            if (attribute.Name == X + "Name")
                root.GetType().GetField(text, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(root, target);
            else if (attribute.Name.Namespace != XNamespace.None)
                continue;
            else if (@event != null)
                @event.AddEventHandler(target, Delegate.CreateDelegate(@event.EventHandlerType, root, text));
            else if (!markup.Success)
                property.SetValue(target, text);
            else if (markup.Groups[1].Value == "Binding")
                ((BindableObject)target).SetBinding(property, markup.Groups[2].Value, markup.Groups[3].Success ? (IValueConverter)resources[markup.Groups[3].Value] : null);
            else
            {
                // StaticResource and DynamicResource both land here and both follow later changes
                // to Application.Current.Resources, while Xamarin.Forms resolves a StaticResource
                // only once.
                string key = markup.Groups[2].Value;
                resources.Changed += changed => { if (changed == key) property.SetValue(target, resources[key]); };
                if (resources.TryGetValue(key, out object value))
                    property.SetValue(target, value);
            }
        }
        foreach (XElement child in element.Elements())
        {
            string[] parts = child.Name.LocalName.Split('.');
            if (parts.Length == 2)
                foreach (XElement item in child.Elements())
                    Add(root, target, type.GetProperty(parts[1]), item);
            else
                Add(root, target, type.GetProperty("Children") ?? type.GetProperty("Content"), child);
        }
    }

    static void Add(object root, object target, PropertyInfo property, XElement element)
    {
        object value = element.Name.LocalName == "DataTemplate" ? new DataTemplate(() => Create(root, element.Elements().Single())) : Create(root, element);
        object current = property.GetValue(target);
        if (current is ResourceDictionary resources)
            resources[element.Attribute(X + "Key").Value] = value;
        else if (current is IList list)
            list.Add(value);
        else
            property.SetValue(target, value);
    }
}
