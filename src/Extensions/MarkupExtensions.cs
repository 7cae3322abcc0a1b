using System;
using System.Reflection;
using Quararel.Xamarin.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quararel.Xamarin.Extensions
{
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) => new Binding(".", source: TranslationSource.Translate(Text));

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider) => ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
    }
}
