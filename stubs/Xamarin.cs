// Stand-ins for Xamarin.Forms (nothing is drawn), Xamarin.Essentials (picks take the files in MEDIAPICKER_PHOTOS)
// and Xamarin.CommunityToolkit, which no registry serves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;

namespace Xamarin.Forms
{
    public class BindableProperty
    {
        internal string Name;
        internal object Default;
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty CommandProperty = Property("Command"), CommandParameterProperty = Property("CommandParameter");
        private readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        private object bindingContext;

        public event PropertyChangedEventHandler PropertyChanged;
        internal event Action BindingContextChanged;

        public object BindingContext { get => bindingContext; set { bindingContext = value; BindingContextChanged?.Invoke(); } }

        /// <summary>
        /// A stored null falls back to the property's default here; Xamarin.Forms returns the null
        /// that was set.
        /// </summary>
        public object GetValue(BindableProperty property) => values.TryGetValue(property, out var value) && value != null ? value : property.Default;

        /// <summary>
        /// Raises PropertyChanged on every set, even for an equal value, where Xamarin.Forms stays
        /// silent when nothing changed.
        /// </summary>
        public void SetValue(BindableProperty property, object value) { values[property] = value; OnPropertyChanged(property.Name); }

        /// <summary>
        /// Without an explicit source this re-reads only when BindingContext is replaced, not when
        /// the context object raises PropertyChanged as in Xamarin.Forms.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            void Update()
            {
                var source = binding.Source ?? BindingContext;
                var value = source == null || binding.Path == "." ? source : source.GetType().GetProperty(binding.Path)?.GetValue(source);
                SetValue(targetProperty, binding.StringFormat == null ? value : string.Format(binding.StringFormat, value));
            }
            if (binding.Source is INotifyPropertyChanged notifier)
                notifier.PropertyChanged += (sender, e) => { if (e.PropertyName == binding.Path) Update(); };
            else
                BindingContextChanged += Update;
            Update();
        }

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        internal static BindableProperty Property(string name) => new BindableProperty { Name = name };

        /// <summary>
        /// Executes without asking CanExecute, unlike Xamarin.Forms buttons and tap recognizers.
        /// </summary>
        internal void SendCommand() => ((ICommand)GetValue(CommandProperty))?.Execute(GetValue(CommandParameterProperty));
    }

    public abstract class BindingBase { internal object Source; internal string Path, StringFormat; }

    public class Binding : BindingBase { public Binding(string path, string stringFormat = null, object source = null) { Path = path; StringFormat = stringFormat; Source = source; } }

    public class View : BindableObject
    {
        public static readonly BindableProperty IsVisibleProperty = new BindableProperty { Name = "IsVisible", Default = true }, TextProperty = Property("Text"),
            SourceProperty = Property("Source"), IsRunningProperty = Property("IsRunning");

        // Set by styles alone, not applied.
        public static readonly BindableProperty HeightRequestProperty, WidthRequestProperty, MarginProperty, PaddingProperty, HorizontalOptionsProperty,
            VerticalOptionsProperty, BackgroundColorProperty, TextColorProperty, BorderColorProperty, FontSizeProperty, FontAttributesProperty, CornerRadiusProperty, BorderWidthProperty;
        public readonly IList<TapGestureRecognizer> GestureRecognizers = new List<TapGestureRecognizer>();
        public ResourceDictionary Resources;
        public double MinimumWidthRequest;
        public Thickness Margin;
        public LayoutOptions VerticalOptions;

        public View() => BindingContextChanged += () => { foreach (var recognizer in GestureRecognizers) recognizer.BindingContext = BindingContext; };

        public Style Style;

        public bool IsVisible => (bool)GetValue(IsVisibleProperty);
    }

    public abstract class Layout : View
    {
        public readonly IList<View> Children = new List<View>();

        /// <summary>
        /// Overwrites every child's context, even one set on the child itself, which Xamarin.Forms
        /// would keep.
        /// </summary>
        protected Layout() => BindingContextChanged += () => { foreach (var child in Children) child.BindingContext = BindingContext; };
    }

    public class Grid : Layout
    {
        public readonly IList<ColumnDefinition> ColumnDefinitions = new List<ColumnDefinition>();
        public readonly IList<RowDefinition> RowDefinitions = new List<RowDefinition>();
        public double ColumnSpacing, RowSpacing;

        /// <summary>
        /// Placement is dropped here; Xamarin.Forms stores it as attached properties.
        /// </summary>
        public static void SetRow(BindableObject bindable, int value) { }
        public static void SetColumn(BindableObject bindable, int value) { }
        public static void SetRowSpan(BindableObject bindable, int value) { }
        public static void SetColumnSpan(BindableObject bindable, int value) { }
    }

    public class FlexLayout : Layout
    {
        public static readonly BindableProperty DirectionProperty = Property("Direction"), JustifyContentProperty = Property("JustifyContent");
        public FlexWrap Wrap;
        public FlexJustify JustifyContent;
    }

    public class StackLayout : Layout { }
    public class Frame : View { public bool HasShadow; public View Content; }
    public class Label : View { public Color TextColor; public string Text => (string)GetValue(TextProperty); }
    public class Image : View { public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); } }
    public class Button : View { public string Text; public void SendClicked() => SendCommand(); }
    public class ActivityIndicator : View { public Color Color; }
    public class TapGestureRecognizer : BindableObject { public void SendTapped(View sender) => SendCommand(); }
    public class Style { public readonly IList<Setter> Setters = new List<Setter>(); public Style(Type targetType) { } }
    public class Setter { public BindableProperty Property; public object Value; }
    public class Application { public static Application Current; public ResourceDictionary Resources; }
    public class DataTemplate { internal readonly Func<object> CreateContent; public DataTemplate(Func<object> loadTemplate) => CreateContent = loadTemplate; }

    public class ResourceDictionary : Dictionary<string, object>
    {
        /// <summary>
        /// Keeps only each entry's x:Key with an empty Style, where Xamarin.Forms loads the whole
        /// XAML dictionary.
        /// </summary>
        public void SetAndLoadSource(Uri value, string resourcePath, Assembly assembly, System.Xml.IXmlLineInfo lineInfo)
        {
            foreach (var style in XDocument.Load(assembly.GetManifestResourceStream(resourcePath)).Root.Elements())
                Add(style.Attribute("{http://schemas.microsoft.com/winfx/2009/xaml}Key").Value, new Style(null));
        }
    }

    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableObject.Property("ItemsSource");

        /// <summary>
        /// ItemsSource is read once here, so it must be set first and raise collection changes;
        /// each change rebuilds every child, where Xamarin.Forms accepts either order and updates
        /// in place.
        /// </summary>
        public static void SetItemTemplate(Layout layout, DataTemplate template)
        {
            var items = (IEnumerable)layout.GetValue(ItemsSourceProperty);
            void Build()
            {
                layout.Children.Clear();
                foreach (var item in items)
                {
                    var view = (View)template.CreateContent();
                    view.BindingContext = item;
                    layout.Children.Add(view);
                }
            }
            ((INotifyCollectionChanged)items).CollectionChanged += (sender, e) => Build();
            Build();
        }
    }

    public abstract class ImageSource
    {
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = token => Task.FromResult(stream()) };
        public static ImageSource FromResource(string resource, Assembly sourceAssembly) => FromStream(() => sourceAssembly.GetManifestResourceStream(resource));
    }

    public class StreamImageSource : ImageSource { public Func<CancellationToken, Task<Stream>> Stream; }

    public class Command : ICommand
    {
        private readonly Action<object> execute;

        public Command(Action<object> execute) => this.execute = execute;

        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute(parameter);
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class OnIdiom<T> { public T Phone, Tablet; }
    public class ColumnDefinition { public GridLength Width; }
    public class RowDefinition { public GridLength Height; }
    public struct GridLength { public static readonly GridLength Auto, Star; public GridLength(double value, GridUnitType type) : this() { } }
    public struct Thickness { public Thickness(params double[] sizes) : this() { } }
    public struct Color { public static readonly Color Gray, Green, LightGray, Red; }
    public struct LayoutOptions { public static readonly LayoutOptions FillAndExpand; }
    public enum GridUnitType { Star }
    public enum FontAttributes { Bold }
    public enum FlexDirection { Row }
    public enum FlexJustify { Start, SpaceAround }
    public enum FlexWrap { Wrap }
}

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension { object ProvideValue(IServiceProvider serviceProvider); }
    public interface IMarkupExtension<out T> : IMarkupExtension { new T ProvideValue(IServiceProvider serviceProvider); }
}

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync() => PickPhotoAsync();

        /// <summary>
        /// With no user interface, this takes the next path from MEDIAPICKER_PHOTOS and stores the
        /// rest back. An empty list gives null, as a cancelled pick does; camera capture behaves
        /// the same.
        /// </summary>
        public static Task<FileResult> PickPhotoAsync()
        {
            var photos = (Environment.GetEnvironmentVariable("MEDIAPICKER_PHOTOS") ?? "").Split(new[] { Path.PathSeparator }, 2);
            Environment.SetEnvironmentVariable("MEDIAPICKER_PHOTOS", photos.Length > 1 ? photos[1] : null);
            return Task.FromResult(photos[0] == "" ? null : new FileResult { FullPath = photos[0] });
        }
    }

    public class FileResult { public string FullPath; public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(FullPath))); }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class AsyncCommand : Forms.Command { public AsyncCommand(Func<Task> execute) : base(parameter => execute()) { } }
}
