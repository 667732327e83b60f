/*
 * Base view model for an item card that wraps each constructor argument in a ReactiveProperty for
 * the view to bind to. The constructor uses the application culture to decide which fields to
 * fill: "pt" and "zh-tw" can produce a translated title and a creator label, while other cultures
 * leave the translation title, creator name and name translation null. Each getter returns the
 * instance created in the constructor, so bindings see later Value changes.
 */
using Reactive.Bindings;

namespace EvroTro.Pages.HomePage
{
    /// <summary>
    /// Abstract with a protected constructor, so only derived item types create instances, and all
    /// state is set in that constructor.
    /// </summary>
    public abstract class ItemViewModel
    {
        private readonly ReactiveProperty<string> _title;
        /// <summary>
        /// Stays null unless a culture branch in the constructor assigns it; TranslationTitle then
        /// returns null and IsEnableTranslation ends up false.
        /// </summary>
        private readonly ReactiveProperty<string> _translationTitle = null;
        private readonly ReactiveProperty<string> _description;
        private readonly ReactiveProperty<int> _creatorId;
        private readonly ReactiveProperty<string> _bio;
        private readonly ReactiveProperty<string> _imgbackground;
        /// <summary>
        /// Filled only when the culture is "zh-tw"; otherwise CreatorName returns null.
        /// </summary>
        private readonly ReactiveProperty<string> _creatorName = null;
        /// <summary>
        /// Filled only when the culture is "pt"; otherwise NameTranslation returns null.
        /// </summary>
        private readonly ReactiveProperty<string> _nametranslation = null;
        private readonly ReactiveProperty<string> _creatorAvatar;
        private readonly ReactiveProperty<string> _supportedlanguagetranslation;
        private readonly ReactiveProperty<string> _supportedlanguage;
        private readonly ReactiveProperty<bool> _ischineselanguageselected;

        private readonly ReactiveProperty<bool> _isEnableTranslation;
        private readonly ReactiveProperty<int> _totalStarCountInPackage;

        protected ItemViewModel(
            string title, 
            string translation, 
            string description, 
            int totalStarCountInPackage, 
            int creatorId, 
            string creatorName, 
            string creatorAvatar,
            string bio, 
            string imgBackground,
            string supportedlanguagetranslation,
            string supportedlanguage,
            string nameTranslation)

        {
            // Every culture passes the raw title through TranslateExtension.DeserializeObject with
            // the "Title" key.
            _title = new ReactiveProperty<string>(Helpers.TranslateExtension.DeserializeObject(title, "Title"));

            if (Helpers.Settings.ApplicationCulture == "pt")
            {
                // Under "pt" the translation argument is read with the "zh-tw" key.
                _translationTitle = new ReactiveProperty<string>(Helpers.TranslateExtension.DeserializeObject(translation, "zh-tw"));
            }

            else if (Helpers.Settings.ApplicationCulture == "zh-tw")
            {
                // Under "zh-tw" a translation title exists only for creator ids 5, 7, 10 and 15.
                // Any other id leaves it null, so translation stays disabled.
                if (creatorId == 5 || creatorId == 7 || creatorId == 10 || creatorId == 15)
                {
                    _translationTitle = new ReactiveProperty<string>(Helpers.TranslateExtension.DeserializeObject(translation, "en"));
                }
            }

            _description = new ReactiveProperty<string>(description);
            _creatorId = new ReactiveProperty<int>(creatorId);

            if (Helpers.Settings.ApplicationCulture == "zh-tw")
            {
                // The creatorName argument is overwritten with a label built from the id, e.g.
                // creatorId 7 gives "Created by: Writer7".
                creatorName = "Created by: Writer" + creatorId.ToString();
                _creatorName = new ReactiveProperty<string>(creatorName);
            }
            else if (Helpers.Settings.ApplicationCulture == "pt")
            {
                // Same pattern with another prefix: creatorId 7 gives "Created by: Translator7",
                // stored in NameTranslation rather than CreatorName.
                creatorName = "Created by: Translator" + creatorId.ToString();
                _nametranslation = new ReactiveProperty<string>(creatorName);
            }

            _creatorAvatar = new ReactiveProperty<string>(creatorAvatar);

            _supportedlanguagetranslation = new ReactiveProperty<string>(supportedlanguagetranslation);
            _supportedlanguage = new ReactiveProperty<string>(supportedlanguage);

            _bio = new ReactiveProperty<string>(bio);
            _imgbackground = new ReactiveProperty<string>(imgBackground);

            // Both flags start false and must exist before the Value assignments below, which read
            // these fields through their getters.
            _ischineselanguageselected = new ReactiveProperty<bool>(false);
            _isEnableTranslation = new ReactiveProperty<bool>(false);

            if (Helpers.Settings.ApplicationCulture == "pt")
            {
                // Becomes true only for "pt"; every other culture keeps false.
                IsChineseLanguageSelected.Value = true;
            }
            // Translation is enabled exactly when the title branch above gave a translated title.
            IsEnableTranslation.Value = _translationTitle != null;
            
            // Stores three times the passed count, e.g. 4 becomes 12.
            _totalStarCountInPackage = new ReactiveProperty<int>(totalStarCountInPackage*3);
        }

        public ReactiveProperty<string> Title => _title;
        public ReactiveProperty<string> TranslationTitle => _translationTitle;
        public ReactiveProperty<string> Description => _description;
        public ReactiveProperty<int> CreatorId => _creatorId;
        public ReactiveProperty<string> Bio => _bio;
        public ReactiveProperty<string> ImgBackground => _imgbackground;
        public ReactiveProperty<string> CreatorName => _creatorName;
        public ReactiveProperty<string> NameTranslation => _nametranslation;
        public ReactiveProperty<string> CreatorAvatar => _creatorAvatar;

        public ReactiveProperty<string> SupportedLanguageTranslation => _supportedlanguagetranslation;
        public ReactiveProperty<string> SupportedLanguage => _supportedlanguage;
        public ReactiveProperty<bool> IsChineseLanguageSelected => _ischineselanguageselected;
        public ReactiveProperty<bool> IsEnableTranslation => _isEnableTranslation;
        public ReactiveProperty<int> TotalStarCountInPackage => _totalStarCountInPackage;
    }
}
