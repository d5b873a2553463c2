// Stand-in for I2 Localization (I2.Loc): the current language and the translations of the loaded source,
// the LanguageSource on the "I2Languages" resource. A term with no translation shows as itself.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static bool loaded;
        static LanguageSource source;
        static string currentLanguage;

        /// <summary>The source that Resources holds as "I2Languages" (with blank art there is none: no translations).</summary>
        static LanguageSource Source
        {
            get
            {
                if (!loaded) { loaded = true; source = Resources.Load<LanguageSource>("I2Languages"); }
                return source;
            }
        }

        /// <summary>The source's first language until one is set; setting it sends OnLocalize to the object of every
        /// Localize, which re-localizes it and tells its other components.</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (currentLanguage == null) currentLanguage = Source != null && Source.languages.Count > 0 ? Source.languages[0] : "English";
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
                foreach (var l in Object.FindObjectsOfType<Localize>()) l.gameObject.SendMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        public static string GetTermTranslation(string term)
        {
            return TryTranslate(term, out var translation) ? translation : term;
        }

        internal static bool TryTranslate(string term, out string translation)
        {
            translation = Source != null ? Source.GetTranslation(term, CurrentLanguage) : null;
            return translation != null;
        }
    }

    /// <summary>Terms and their translations, one per language in the order of languages.</summary>
    public class LanguageSource : MonoBehaviour
    {
        public List<string> languages = new List<string>();
        public List<TermData> terms = new List<TermData>();

        /// <summary>Null when the term or its translation in that language is missing.</summary>
        public string GetTranslation(string term, string language)
        {
            int lang = languages.IndexOf(language);
            var data = terms.Find(t => t.term == term);
            if (data == null || lang < 0 || lang >= data.translations.Length || string.IsNullOrEmpty(data.translations[lang])) return null;
            return data.translations[lang];
        }
    }

    [System.Serializable]
    public class TermData
    {
        public string term;
        public string[] translations;
    }
}
