/*
 * Builds the display state for one package item on the home page from raw constructor arguments,
 * wrapping each value in a ReactiveProperty that views can bind to. The constructor reads the
 * application culture once. That culture picks the title key to deserialize, decides whether a
 * translated title exists, and chooses which creator label field gets set. Star counts become a
 * progress ratio and a full-completion flag, and the package sequence drives both a level label
 * and an image name. Derived classes supply the data through the protected constructor, and the
 * getter-only properties then expose the same instances for binding.
 */
using Reactive.Bindings;

namespace EvroTro.Pages.HomePage
{
    /// <summary>
    /// Being abstract with a protected constructor, it is only built through a subclass, and every
    /// culture-dependent choice is fixed at that moment; changing
    /// Helpers.Settings.ApplicationCulture later does not refresh an existing item.
    /// </summary>
    public abstract class ItemViewModelSamantha
    {
        /// <summary>
        /// Each field is readonly, so the ReactiveProperty reference stays fixed after
        /// construction, and later updates reach bound views only through its Value.
        /// </summary>
        private readonly ReactiveProperty<string> _title;
        private readonly ReactiveProperty<string> _translationTitle;
        private readonly ReactiveProperty<string> _description;
        private readonly ReactiveProperty<int> _creatorId;
        private readonly ReactiveProperty<string> _bio;
        private readonly ReactiveProperty<string> _imgBackground;
        private readonly ReactiveProperty<string> _creatorName;
        private readonly ReactiveProperty<string> _nameTranslation;
        private readonly ReactiveProperty<string> _creatorAvatar;
        private readonly ReactiveProperty<string> _supportedLanguageTranslation;
        private readonly ReactiveProperty<string> _supportedLanguage;
        private readonly ReactiveProperty<bool> _isChineseLanguageSelected;
        private readonly ReactiveProperty<bool> _isEnableTranslation;
        private readonly ReactiveProperty<int> _totalStarCount;
        private readonly ReactiveProperty<int> _totalStarCountInPackage;
        private readonly ReactiveProperty<float> _packagesSequence;
        private readonly ReactiveProperty<string> _levelWithSequence;
        private readonly ReactiveProperty<string> _creatorPackageImage;
        private readonly ReactiveProperty<bool> _downloaded;
        private readonly ReactiveProperty<double> _packProgress;
        private readonly ReactiveProperty<string> _frameColor;
        private readonly ReactiveProperty<string> _textColor;
        private readonly ReactiveProperty<string> _wordListSectionColor;
        private readonly ReactiveProperty<bool> _isShowPackFullStarCompletedFrame;
        /// <summary>
        /// isIpa affects only the three color values and level only the level label;
        /// totalStarCountInPackage is multiplied by three before it is stored or used as the
        /// progress denominator.
        /// </summary>
        protected ItemViewModelSamantha(string title, string translation, string description, int totalStarCount, int totalStarCountInPackage, int creatorId, string creatorName, string creatorAvatar, string bio, string imgBackground, bool isIpa, string supportedlanguagetranslation, string supportedlanguage, string nameTranslation, float packagesSequence, int level, bool downloaded)
        {

            //Title
                if (Helpers.Settings.ApplicationCulture == "zh-CHS")
                {
                    // The raw title is passed with a key matching the culture for zh-CHS, zh-CHT
                    // and ja-JP; every other culture uses the key "Title".
                    _title = new ReactiveProperty<string>(EvroTro.Helpers.TranslateExtension.DeserializeObject(title, "zh-CHS"));
                }
                else if (Helpers.Settings.ApplicationCulture == "zh-CHT")
                {
                    _title = new ReactiveProperty<string>(EvroTro.Helpers.TranslateExtension.DeserializeObject(title, "zh-CHT"));
                }
                else if (Helpers.Settings.ApplicationCulture == "ja-JP")
                {
                    _title = new ReactiveProperty<string>(EvroTro.Helpers.TranslateExtension.DeserializeObject(title, "ja-JP"));
                }
                else
                {
                    _title = new ReactiveProperty<string>(EvroTro.Helpers.TranslateExtension.DeserializeObject(title, "Title"));
                }

            //TranslationTitle 
                if (Helpers.Settings.ApplicationCulture == "zh-CHS")
                {
                    // A translated title is created only for zh-CHS, or for zh-CHT when the
                    // creator is one of the listed ids; in all other cases the field stays null,
                    // and the translation flag set below depends on that.
                    _translationTitle = new ReactiveProperty<string>(EvroTro.Helpers.TranslateExtension.DeserializeObject(translation, "zh-CHS"));
                }
                else if (Helpers.Settings.ApplicationCulture == "zh-CHT")
                {
                    //CreatorId = 5 , 7 , 10 , 15
                    if(creatorId.Equals(5) || creatorId.Equals(7) || creatorId.Equals(10) || creatorId.Equals(15))
                    { 
                        _translationTitle = new ReactiveProperty<string>(EvroTro.Helpers.TranslateExtension.DeserializeObject(translation, "zh-CHT"));
                    }
                }

            //Description
            _description = new ReactiveProperty<string>(description);

            //BelongsTo By userid
            _creatorId = new ReactiveProperty<int>(creatorId);

            if (Helpers.Settings.ApplicationCulture == "ja-JP")
            {
                // The creatorName argument is replaced by a fixed label plus the id, so id 7 gives
                // the label followed by "7"; ja-JP stores it in CreatorName and zh-CHS in
                // NameTranslation, and in other cultures neither field is assigned.
                creatorName = "言葉案内人" + creatorId;
                _creatorName = new ReactiveProperty<string>(creatorName);
            }
            else if (Helpers.Settings.ApplicationCulture == "zh-CHS")
            {
                creatorName = "辞典版主" + creatorId;
                _nameTranslation = new ReactiveProperty<string>(creatorName);
            }

            //CreatorAvatar
            _creatorAvatar = new ReactiveProperty<string>(creatorAvatar);

            //SupportedLanguage
            _supportedLanguageTranslation = new ReactiveProperty<string>(supportedlanguagetranslation);

            //SupportedLanguage original name
            _supportedLanguage = new ReactiveProperty<string>(supportedlanguage);

            //Bio
            _bio = new ReactiveProperty<string>(bio);

            //Background
            _imgBackground = new ReactiveProperty<string>(imgBackground);

            // Both flags must be created here, before the lines below set them, because those
            // lines go through properties that read these fields.
            _isChineseLanguageSelected = new ReactiveProperty<bool>(false);
            _isEnableTranslation = new ReactiveProperty<bool>(false);

            if(Helpers.Settings.ApplicationCulture=="zh-CHS")
            {
                IsChineseLanguageSelected.Value = true;
            }

            // Translation is enabled exactly when the branches above gave a translated title.
            if (_translationTitle == null)
                IsEnableTranslation.Value = false;
            else
                IsEnableTranslation.Value = true;

            _totalStarCount = new ReactiveProperty<int>(totalStarCount);
            // Stored as three stars per unit, so an argument of 4 gives a maximum of 12.
            _totalStarCountInPackage = new ReactiveProperty<int>(totalStarCountInPackage * 3);
            _packagesSequence = new ReactiveProperty<float>(packagesSequence);
            // For level 2 and sequence 8 the label is "Level 2-8", and the image name set below is
            // "p" plus 8 % 6, i.e. "p2". The float remainder keeps fractions, so a sequence of 7.5
            // gives "p1.5".
            _levelWithSequence = new ReactiveProperty<string>("Level " + level  + "-" + packagesSequence);
            _downloaded = new ReactiveProperty<bool>(downloaded);
            //CreatorPackageImage
            _creatorPackageImage = new ReactiveProperty<string>("p" + packagesSequence % 6);
            //Packprogress
            var pric = (double)totalStarCount / (totalStarCountInPackage * 3);
            // Progress is earned stars over the maximum: 6 stars with 4 units gives 6 / 12 = 0.5.
            // The cast forces floating-point division, so a zero maximum yields Infinity or NaN
            // instead of throwing.
            _packProgress = new ReactiveProperty<double>(pric);
            // The full-star frame shows only on an exact ratio of 1, such as 12 of 12; NaN and
            // Infinity both compare unequal.
            if (pric == 1)
                _isShowPackFullStarCompletedFrame = new ReactiveProperty<bool>(true);
            else
                _isShowPackFullStarCompletedFrame = new ReactiveProperty<bool>(false);

            _frameColor = new ReactiveProperty<string>(isIpa ? "03A9F4" : "03A9F4");

            _textColor = new ReactiveProperty<string>(isIpa ? "01579B" : "01579B");

            // isIpa chooses which of two hex strings becomes the word list section color; the
            // strings carry no leading #.
            _wordListSectionColor = new ReactiveProperty<string>(isIpa ? "B3E5FC" : "BBDEFB");
        }
        /// <summary>
        /// Each property returns the field itself, so repeated reads yield the same instance that a
        /// binding subscribed to.
        /// </summary>
        public ReactiveProperty<string> Title => _title;

        /// <summary>
        /// Null unless the culture branches in the constructor created a translated title; check
        /// IsEnableTranslation before reading Value.
        /// </summary>
        public ReactiveProperty<string> TranslationTitle => _translationTitle;

        public ReactiveProperty<string> Description => _description;

        public ReactiveProperty<int> CreatorId => _creatorId;

        public ReactiveProperty<string> Bio => _bio;

        public ReactiveProperty<string> ImgBackground => _imgBackground;

        /// <summary>
        /// CreatorName is set only under ja-JP and NameTranslation only under zh-CHS; each is null
        /// otherwise.
        /// </summary>
        public ReactiveProperty<string> CreatorName => _creatorName;
        public ReactiveProperty<string> NameTranslation => _nameTranslation;

        public ReactiveProperty<string> CreatorAvatar => _creatorAvatar;

        public ReactiveProperty<string> SupportedLanguageTranslation => _supportedLanguageTranslation;
        public ReactiveProperty<string> SupportedLanguage => _supportedLanguage;

        public ReactiveProperty<bool> IsChineseLanguageSelected => _isChineseLanguageSelected;
        public ReactiveProperty<bool> IsEnableTranslation => _isEnableTranslation;

        public ReactiveProperty<int> TotalStarCount => _totalStarCount;
        /// <summary>
        /// Holds the scaled maximum, three times the constructor argument, not the raw count.
        /// </summary>
        public ReactiveProperty<int> TotalStarCountInPackage => _totalStarCountInPackage;

        public ReactiveProperty<float> PackagesSequence => _packagesSequence;
        public ReactiveProperty<string> LevelWithSequence => _levelWithSequence;

        public ReactiveProperty<string> CreatorPackageImage => _creatorPackageImage;


        public ReactiveProperty<bool> Downloaded => _downloaded;
        /// <summary>
        /// Computed once in the constructor; it is not recomputed when TotalStarCount.Value or
        /// TotalStarCountInPackage.Value changes later.
        /// </summary>
        public ReactiveProperty<double> PackProgress => _packProgress;

        public ReactiveProperty<string> FrameColor => _frameColor;
        public ReactiveProperty<string> TextColor => _textColor;
        public ReactiveProperty<string> WordListSectionColor => _wordListSectionColor;

        /// <summary>
        /// Fixed at construction from the progress ratio, so it does not follow later changes to
        /// the star counts or PackProgress.
        /// </summary>
        public ReactiveProperty<bool> IsShowPackFullStarCompletedFrame => _isShowPackFullStarCompletedFrame;

    }
}
