using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Quararel.Xamarin.Helpers
{
    public static class TranslationSource
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("Quararel.Xamarin.Resources.AppResources", typeof(TranslationSource).GetTypeInfo().Assembly);

        public static string Translate(string key) => ResourceManager.GetString(key, CultureInfo.CurrentUICulture);
    }
}
