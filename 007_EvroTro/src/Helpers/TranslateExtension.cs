/*
 * Translates resource keys for XAML: the markup extension takes a key as Text, looks it up in the
 * embedded AppRes resources for the culture given by the multilingual plugin, and falls back to
 * the key itself. A static helper separately pulls one language's string out of a JSON object
 * keyed by language.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Multilingual;
using System.Resources;
using System.Globalization;
using Plugin.Multilingual.Abstractions;
using System;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace EvroTro.Helpers
{
    /// <summary>
    /// Lets XAML give the key as element content as well as through the Text attribute.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Lazy builds the ResourceManager once, on first translation, and all instances share it;
        /// the base name must match the embedded resource name in this assembly.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager("EvroTro.Resx.AppRes",
            typeof(TranslateExtension).GetTypeInfo().Assembly));

        string text;
        public string Text
        {
            get
            {             
                return text;
            }
            set
            {   
                text = value;
            }
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {      
            // A missing key yields an empty string instead of failing inside the lookup.
            if (Text == null)
                return String.Empty;              

            // The culture is read on every call, so a changed culture affects only values provided
            // afterwards, not ones already shown.
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;

            var translation = default(string);

            translation = resmgr.Value.GetString(Text, ci);
          
            // An unknown key shows the key text itself rather than null.
            if (translation == null)
            {
                translation = Text;
               
            }
            return translation;
        } 
        public static string DeserializeObject(string JsonObj, string language)
        {          
            // For {"en":"Hi"} and language "en" the result is "Hi"; an absent language key gives
            // null through the ?. operator.
            JObject jsonResult = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(JsonObj);
            string result = jsonResult[language]?.Value<string>(); 
            return result;
        }
        
    }
}
