// Stand-in for Xamarin.Forms (no registry here serves it): what Arawn calls, doing the real work, drawing nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms;

public interface IValueConverter
{
    object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
}

public interface INavigation
{
    IReadOnlyList<Page> ModalStack { get; }
    Task PushModalAsync(Page page, bool animated);
    Task<Page> PopModalAsync();
}

public class BindableObject : INotifyPropertyChanged
{
    readonly List<(PropertyInfo Target, string Path, IValueConverter Converter)> bindings = [];
    object context;

    public event PropertyChangedEventHandler PropertyChanged;

    public object BindingContext { get => context; set => Inherit(value); }

    public IEnumerable<BindableObject> LogicalChildren => (GetType().GetProperty("Children")?.GetValue(this) as IEnumerable ?? new[] { GetType().GetProperty("Content")?.GetValue(this) }).OfType<BindableObject>();

    void Inherit(object value)
    {
        if (context is INotifyPropertyChanged old)
            old.PropertyChanged -= Update;
        if ((context = value) is INotifyPropertyChanged source)
            source.PropertyChanged += Update;
        Update(null, null);
        foreach (BindableObject child in LogicalChildren)
            child.Inherit(value);
    }

    internal void SetBinding(PropertyInfo target, string path, IValueConverter converter)
    {
        bindings.Add((target, path, converter));
        Update(null, null);
    }

    void Update(object sender, PropertyChangedEventArgs e)
    {
        foreach (var (target, path, converter) in bindings.Where(b => context != null))
        {
            // Only a single property name works as a path here; Xamarin.Forms also accepts dotted
            // paths and indexers.
            object value = context.GetType().GetProperty(path).GetValue(context);
            target.SetValue(this, converter == null ? value : converter.Convert(value, target.PropertyType, null, CultureInfo.CurrentCulture));
        }
    }

    /// <summary>
    /// Raises PropertyChanged and writes back to the source even when the value is unchanged,
    /// unlike Xamarin.Forms, which skips both when a bindable property gets its current value.
    /// </summary>
    protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        foreach (var (_, path, converter) in bindings.Where(b => b.Target.Name == name))
        {
            PropertyInfo source = context?.GetType().GetProperty(path);
            if (source?.CanWrite == true)
                source.SetValue(context, converter == null ? value : converter.ConvertBack(value, source.PropertyType, null, CultureInfo.CurrentCulture));
        }
    }
}

/// <summary>
/// Keeps the hex text exactly as given and returns it from ToString, unlike Xamarin.Forms, whose
/// Color is a struct that parses the hex into colour components.
/// </summary>
public sealed class Color(string hex)
{
    public static Color FromHex(string hex) => new Color(hex);
    public override string ToString() => hex;
}

public class ResourceDictionary : Dictionary<string, object>
{
    internal event Action<string> Changed;
    public new object this[string key] { get => base[key]; set { base[key] = value; Changed?.Invoke(key); } }
}

public class VisualElement : BindableObject
{
    public bool IsVisible { get; set; } = true;
    public Color BackgroundColor { get; set; }
    public ResourceDictionary Resources { get; } = new();
}

public class View : VisualElement { public IList<TapGestureRecognizer> GestureRecognizers { get; } = []; }

public class Frame : View { public View Content { get; set; } }

public class StackLayout : View { public IList<View> Children { get; } = []; }

public class Label : View { public string Text { get; set; } }

public class TapGestureRecognizer
{
    public event EventHandler Tapped;
    public void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
}

public class Button : View
{
    public string Text { get; set; }
    public event EventHandler Clicked;
    public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
}

public class Entry : View
{
    string text;
    public string Placeholder { get; set; }
    public string Text { get => text; set => Set(ref text, value); }
}

public class Cell : BindableObject
{
    public event EventHandler Tapped;
    internal void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
}

public class TextCell : Cell { public string Text { get; set; } }

public class ToggledEventArgs : EventArgs { }

public class SwitchCell : Cell
{
    bool on;
    public string Text { get; set; }
    public event EventHandler<ToggledEventArgs> OnChanged;
    public bool On { get => on; set { if (on == value) return; Set(ref on, value); OnChanged?.Invoke(this, new ToggledEventArgs()); } }
}

public class DataTemplate(Func<object> loadTemplate)
{
    public object CreateContent() => loadTemplate();
}

public class SelectedItemChangedEventArgs : EventArgs { }

public class ListView : View
{
    object selectedItem;
    public IEnumerable ItemsSource { get; set; }
    public DataTemplate ItemTemplate { get; set; }
    public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
    public object SelectedItem { get => selectedItem; set { if (selectedItem == value) return; selectedItem = value; ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs()); } }

    public IEnumerable<Cell> Cells => (ItemsSource ?? new object[0]).Cast<object>().Select(item =>
    {
        var cell = (Cell)ItemTemplate.CreateContent();
        cell.BindingContext = item;
        return cell;
    });

    public void NotifyRowTapped(Cell cell)
    {
        SelectedItem = cell.BindingContext;
        cell.OnTapped();
    }
}

public class Page : VisualElement
{
    public static Func<string, string, string, string, bool> AlertHandler;
    public string Title { get; set; }
    public INavigation Navigation => Application.Current.Navigation;
    public event EventHandler Appearing, Disappearing;
    public void SendAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
    public void SendDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);
    public bool SendBackButtonPressed() => OnBackButtonPressed();
    protected virtual bool OnBackButtonPressed() => Navigation.ModalStack.Contains(this) && Navigation.PopModalAsync().IsCompleted;
    /// <summary>
    /// Answers at once through the static AlertHandler instead of showing a dialog as Xamarin.Forms
    /// does.
    /// </summary>
    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => Task.FromResult(AlertHandler(title, message, accept, cancel));
}

public class ContentPage : Page { public View Content { get; set; } }

public class TabbedPage : Page { public IList<Page> Children { get; } = []; }

public class Application
{
    public Application() => Current = this;
    public static Application Current { get; private set; }
    public Page MainPage { get; set; }
    public ResourceDictionary Resources { get; } = new();
    internal INavigation Navigation { get; } = new ModalNavigation();
}

class ModalNavigation : INavigation
{
    readonly List<Page> stack = [];
    public IReadOnlyList<Page> ModalStack => stack;
    Page Top => stack.LastOrDefault() ?? Application.Current.MainPage;

    /// <summary>
    /// The animated flag is ignored and the push completes at once.
    /// </summary>
    public Task PushModalAsync(Page page, bool animated)
    {
        Top.SendDisappearing();
        stack.Add(page);
        page.SendAppearing();
        return Task.CompletedTask;
    }

    public Task<Page> PopModalAsync()
    {
        Page page = Top;
        stack.Remove(page);
        page.SendDisappearing();
        Top.SendAppearing();
        return Task.FromResult(page);
    }
}
