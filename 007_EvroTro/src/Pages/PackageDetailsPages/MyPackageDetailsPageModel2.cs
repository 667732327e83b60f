/*
 * Page model for one downloaded package's word list, with commands to open a word or share an
 * image. Init stores the package and home tab from the navigation parameters, so it must run
 * before the view appears. On appearing, LoadData runs on a background thread: it reads the stored
 * package and star counts, then fills Title and MyPackageWords and sets _model. The navigation
 * command reads both _model and MyPackageWords, so it only acts once LoadData has finished. The
 * share command checks connectivity and storage permission, fetches an image from the API and
 * passes its bytes to ISharing.
 */
using Acr.UserDialogs;
using EvroTro.Enums;
using EvroTro.Helpers;
using EvroTro.Pages.GamePage;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvroTro.Pages.PackageDetailsPages
{
	public class MyPackageDetailsPageModel2 : PageModelBase
	{
		private readonly IMyPackagesData _myPackagesData;
		private readonly IPackagesData _packagesData;
		private readonly IEvroTroApi _evroTroApi;
		private readonly IUserData _userData;
		private readonly ISharing _sharing;

		/// <summary>
		/// Set only by LoadData, so it stays null until the first load completes.
		/// </summary>
		private MyPackage _model;
		private Package _package;
		/// <summary>
		/// The tab chosen on the home page; it decides both whether star counts show and which
		/// screen a tapped word opens.
		/// </summary>
		private HomePage2Tab _homePage2Tab;

		private readonly AsyncReactiveCommand<int> _navigateToGameWithId = new AsyncReactiveCommand<int>();
		private readonly AsyncReactiveCommand<CachedImage> _shareWordCommand = new AsyncReactiveCommand<CachedImage>();


		private readonly ReactiveProperty<string> _title = new ReactiveProperty<string>();
		private readonly ReactiveProperty<IEnumerable<MyPackageWord2>> _myPackageWord = new ReactiveProperty<IEnumerable<MyPackageWord2>>();

		public MyPackageDetailsPageModel2(IMyPackagesData myPackagesData, IPackagesData packageData, IEvroTroApi evroTroApi,IUserData userData,
			ISharing sharing)
		{
			_evroTroApi = evroTroApi;
			_myPackagesData = myPackagesData;
			_packagesData = packageData;
			_userData = userData;
			_sharing = sharing;

			// Each subscription is added to Disposables, so it is released together with the page
			// model.
			_navigateToGameWithId.Subscribe(LocalOnNavigateToGameWithId).AddTo(Disposables);
			_shareWordCommand.Subscribe(LocalOnShareWord).AddTo(Disposables);
		}

		public AsyncReactiveCommand<int> NavigateToGameWithIdCommand => _navigateToGameWithId;
		public AsyncReactiveCommand<CachedImage> ShareWordCommand => _shareWordCommand;
		public ReactiveProperty<string> Title => _title;

		public ReactiveProperty<IEnumerable<MyPackageWord2>> MyPackageWords => _myPackageWord;



		/// <summary>
		/// Only PackageDetailPageInitParameters are read; any other non-null object leaves _package
		/// and _homePage2Tab unset.
		/// </summary>
		public async override void Init(object initData)
		{
			if (initData != null)
			{
				base.Init(initData);
				switch (initData)
				{
					case PackageDetailPageInitParameters navigationParameters:
						
						_package = navigationParameters.PackageItem;
						_homePage2Tab = navigationParameters.HomePageTab;
						break;
				
				}
			}
			else
			{
				UserDialogs.Instance.Toast(AppResources.SORRY_ANERRORHASOCCURRED);
			}
		}
	

		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			// Packages that are not downloaded have no local data to read, so the list stays
			// empty.
			if (_package.Downloaded)
			{
				LoadData(_package.Id);
			}
			base.ViewIsAppearing(sender, e);
		}

		protected override void ViewIsDisappearing(object sender, EventArgs e)
		{
			base.ViewIsDisappearing(sender, e);
		}

		/// <summary>
		/// The returned task is not awaited by ViewIsAppearing, so the properties fill in after the
		/// page is already showing.
		/// </summary>
		private Task LoadData(int id) =>
		  Task.Run(() =>
		  {
			  var myPackage = _myPackagesData.LoadPackage(id);
			  var wordStarCount = _packagesData.LoadWordStarCount();
			  var isLearned = false;
			  if (myPackage != null)
			  {
				  // Title is set only for the Myanmar and Taungyo cultures, using the My and En
				  // keys respectively; any other culture keeps the previous Title value.
				  if (Settings.ApplicationCulture == Settings.CultureLanguageMyanmar)
				  {
					  Title.Value = DeserializeObject(myPackage.Package.Title, "My");
				  }

				  else if (Settings.ApplicationCulture == Settings.CultureLanguageTaungyo)
				  {
					  Title.Value = DeserializeObject(myPackage.Package.Title, "En");
				  }
				
				  var words = myPackage.Package.Words.OrderBy(x => x.DialogSequence);

				  // Recent and any tab other than Game leave isLearned false; only Game shows star
				  // counts.
				  if (_homePage2Tab == HomePage2Tab.Recent )
				  {
					  isLearned = false;
					 
				  }
				  else if (_homePage2Tab == HomePage2Tab.Game)
				  {
					  isLearned = true;
					 
				  }
				
				 

				  var wordsArray = new MyPackageWord2[] { };

				  MyPackageWord2[] array;
				  if (words == null)
				  {
					  array = null;
				  }
				  else
				  {
					  // For each word, the star count is looked up by WordsId; no match gives the
					  // default value, and more than one match makes SingleOrDefault throw. The
					  // uploaded image is preferred as jpg, otherwise the default image is loaded
					  // as png.
					  array = (from x in words
							   select new MyPackageWord2(id: x.Id, title: this.GetTitleWithLanguage(x.Title, myPackage.Package.LanguageId), starCount: (from y in wordStarCount
																																					  where y.WordsId == x.Id
																																					  select y.StarCount).SingleOrDefault<StarCount>(), packageDetailWordImage: (x.UploadImagePath == null) ? this.LoadDefaultImage(x.DefaultImagePath, "png") : this.LoadDefaultImage(x.UploadImagePath, "jpg"), isStarCountVisible: isLearned)).ToArray<MyPackageWord2>();
				  }
				  wordsArray = array;
				  MyPackageWords.Value = wordsArray;
			  }
			  _model = myPackage;

		  });


		/// <summary>
		/// Builds a word's display text from its JSON title by culture and package language. For
		/// example, Myanmar culture with a My-language package gives the My text, a newline, then
		/// the En text. A language or culture matching no branch returns an empty string.
		/// </summary>
		string GetTitleWithLanguage(string title, int x)
		{

			var result = string.Empty;

			if (Settings.ApplicationCulture == Settings.CultureLanguageMyanmar)
			{
				if (x == (int)LanguageTypes.My)
				{
					result = DeserializeObject(title, LanguageTypes.My.ToString()) + Environment.NewLine + DeserializeObject(title, LanguageTypes.En.ToString());
				}
				else if (x == (int)LanguageTypes.Other)
				{
					result = DeserializeObject(title, LanguageTypes.En.ToString());
				}

			}
			else if (Settings.ApplicationCulture == Settings.CultureLanguageEnglish)
			{
				result = DeserializeObject(title, LanguageTypes.Other.ToString()) + Environment.NewLine + DeserializeObject(title, LanguageTypes.En.ToString());
			}
			else if (Settings.ApplicationCulture == Settings.CultureLanguageTaungyo)
			{
				if (x == (int)LanguageTypes.My)
				{
					result = DeserializeObject(title, LanguageTypes.En.ToString());
				}
				else if (x == (int)LanguageTypes.Other)
				{
					result = DeserializeObject(title, LanguageTypes.TaungYo.ToString()) + Environment.NewLine + DeserializeObject(title, LanguageTypes.En.ToString());
				}

			}
			return result;
		}

		private async Task LocalOnNavigateToGameWithId(int id)
		{

			PlayBubbleSoundEffect();

			var packageWords = MyPackageWords.Value;
			// An id of zero or less opens the first word; otherwise the word with that id. With no
			// words loaded, word is null and nothing happens.
			var word = id > 0 ? packageWords?.FirstOrDefault(x => x.Id == id) : packageWords?.FirstOrDefault();

			if (word != null && _model.Package != null)
			{
				// The tab given at navigation picks the screen: Game opens the game page and
				// Practice the learn page, while any other tab does nothing.
				switch (_homePage2Tab)
				{
					case HomePage2Tab.Game:
						await CoreMethods.PushPageModel<MainGamePageModel4>(MainGamePageModel4.CreateNavigationParameters(_model.Package.Id, word.Id));
						break;
					case HomePage2Tab.Practice:
						await CoreMethods.PushPageModel<LearnPageModel>(LearnPageModel.CreateNavigationParameters(_model.Package.Id, word.Id));
						break;
				}

			}

			return;
		}
		/// <summary>
		/// Fading the tapped image to half opacity gives feedback while the image is fetched and
		/// shared.
		/// </summary>
		private async Task LocalOnShareWord(CachedImage image)
        {
			if (!CrossConnectivity.Current.IsConnected)
			{
				UserDialogs.Instance.Toast(AppResources.pleasecheckyourinternetconnection);
				return;
			}

		    // If permission is refused, an alert is shown and nothing is fetched.
		    if (await StorageRuntimePermission() == true)
            {
				try
				{
					await Task.WhenAll
				    (
					 image.FadeTo(0.5, 100)
                    );

					var stream = await GetOSSData.GetShareWordImageFromAPI(GetWords());

					var byteArrayWord = LoadStreamToArray(stream);

					await _sharing.ShareWordImage(byteArrayWord);

                    await Task.WhenAll
                    (
                    image.FadeTo(1, 100)
                    );
				}
				catch (Exception ex)
				{
					// Any failure in fetching or sharing still restores full opacity, so the image
					// never stays dimmed.
					await Task.WhenAll
					(
					image.FadeTo(1, 100)
					);
				}
			}
			else
            {         
				await CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.PermissionForAccessAlbum, AppResources.okay);
			}
        }

		/// <summary>
		/// Reads one language key from a JSON object string; for example '{"En":"Apple"}' with "En"
		/// gives "Apple".
		/// </summary>
		public string DeserializeObject(string JsonObj, string language)
		{
			var x = (JObject)JsonConvert.DeserializeObject(JsonObj);
			var result = x[language].Value<string>();
			return result;
		}
		/// <summary>
		/// The stream is copied into a byte array first, so it can be disposed here. The
		/// ImageSource factory then builds a fresh MemoryStream each time the image is read.
		/// </summary>
		private ImageSource LoadDefaultImage(string storedFilePath, string pngExtension)
		{
			System.IO.Stream stream = _packagesData.LoadImageFile(storedFilePath, pngExtension);
			var byteArrayWord = LoadStreamToArray(stream);
			ImageSource rt = ImageSource.FromStream(() => new System.IO.MemoryStream(byteArrayWord));
			stream.Dispose();
			return rt;
		}
		/// <summary>
		/// Copies in 16 KB chunks until Read returns 0; a 40 KB stream is read as 16, 16 and 8 KB,
		/// and the next read ends the loop.
		/// </summary>
		private byte[] LoadStreamToArray(Stream imageSource)
		{
			byte[] buffer = new byte[16 * 1024];
			using (MemoryStream ms = new MemoryStream())
			{
				int read;
				while ((read = imageSource.Read(buffer, 0, buffer.Length)) > 0)
				{
					ms.Write(buffer, 0, read);
				}
				return ms.ToArray();


			}
		}

		private string GetWords()
        {
			Random rnd = new Random();
			// Next(1, 4) returns 1, 2 or 3, so one of the three cases always matches and the
			// result is never empty.
			int i = rnd.Next(1, 4);
			string wordShare = string.Empty;

			if (Settings.ApplicationCulture == Settings.CultureLanguageMyanmar)
			{
				switch (i)
				{
					case 1:
						wordShare = "sdisdEyk";
						break;
					case 2:
						wordShare = "tvsmtwGuf&Gufol";
						break;
					case 3:
						wordShare = "&rD).MGrfrQ=u0g";
						break;
				}
			}
			else
			{
				switch (i)
				{
					case 1:
						wordShare = "Didyoukw";
						break;
					case 2:
						wordShare = "WetYuGM";
						break;
					case 3:
						wordShare = "AemG_us;";
						break;
				}
			}
			return wordShare;

		}


		/// <summary>
		/// Builds the object that Init expects; pages that navigate here pass it as initData.
		/// </summary>
		public static PackageDetailPageInitParameters CreatePackageDetailInitParameters(Package package, HomePage2Tab tab) =>
			new PackageDetailPageInitParameters(package, tab);
	}
}
