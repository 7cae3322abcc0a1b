/*
 * Gives XAML localized strings and embedded images from this assembly. TranslationSource looks
 * keys up in the AppResources resources under the current UI culture. TranslateExtension wraps
 * that string in a binding whose source is the string and whose path is ".", so the target gets
 * the text itself.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Quararel.Xamarin.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quararel.Xamarin.Helpers
{
    public static class TranslationSource
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("Quararel.Xamarin.Resources.AppResources", typeof(TranslationSource).GetTypeInfo().Assembly);

        /// <summary>
        /// GetString gives null for a key that is not found, so the translated text becomes null.
        /// </summary>
        public static string Translate(string key) => ResourceManager.GetString(key, CultureInfo.CurrentUICulture);
    }
}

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

        /// <summary>
        /// Source is a manifest resource name, looked up in this assembly and not in the calling
        /// one.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) => ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
    }
}
