/*
 * Checks that the data classes write values that a fresh instance can read back: the guest
 * profile, per-language achievements, packages with their words and star counts, removing a
 * package that is absent, and the profile upgrade from version one. Each test reads through a new
 * data object rather than the one that wrote, so a pass shows the data outlived its writer. Every
 * test holds a TempDataFolder until it returns.
 */
using System.IO;
using System.Linq;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using LiteDB;
using Xunit;

namespace EvroTro.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void GuestProfileLoadsBackAfterReopening()
        {
            using var folder = new TempDataFolder();
            new UserData().SaveProfile(new UserProfileV2 { GuestId = "guest-1", AccessToken = "token-1" });

            // A separate UserData instance reads the profile, so the values must have been stored
            // and not just held by the writer.
            var loaded = new UserData().LoadProfile();

            Assert.Equal("guest-1", loaded.GuestId);
            Assert.Equal("token-1", loaded.AccessToken);

            // Once cleared, the profile no longer loads from the store that had it loaded.
            var userData = new UserData();
            // Loading first matters here: the null save must then clear a profile that this
            // instance has already read.
            userData.LoadProfile();
            userData.SaveProfile(null);
            Assert.Null(userData.LoadProfile());
        }

        [Fact]
        public void AchievementOfALanguageWithoutDefaultDataIsStoredUnderThatLanguage()
        {
            using var folder = new TempDataFolder();

            // Korean is used as the language without default achievement data, and the loaded
            // record must still carry that LanguageId.
            Assert.Equal(EnumLanguage.korean, new UserData().LoadUserAchievement(EnumLanguage.korean).LanguageId);
        }

        [Fact]
        public void PackagesAndWordStarCountsLoadBack()
        {
            using var folder = new TempDataFolder();
            var data = new PackagesData();
            data.SavePackages(new[]
            {
                new Package { Id = 100330, Title = "Fruit", LanguageId = 1, Level = 1, Words = new[] { new PackageWord { Id = 1, Title = "apple" } } },
                new Package { Id = 100331, Title = "Pets", LanguageId = 1, Level = 2 }
            });
            // The star record points at word 1 of package 100330, which is saved just above.
            data.SaveWordStarCount(new WordStarCount { PackageId = 100330, WordsId = 1, StarCount = StarCount.Star2 });

            var reopened = new PackagesData();

            // The ids are sorted before the comparison, so the test does not depend on the order
            // LoadPackages returns them in.
            Assert.Equal(new[] { 100330, 100331 }, reopened.LoadPackages().Select(p => p.Id).OrderBy(id => id));
            Assert.Equal("apple", reopened.LoadPackage(100330).Words.Single().Title);
            // Assert.Single fails unless exactly one star record comes back, and then it returns
            // that record.
            var star = Assert.Single(reopened.LoadWordStarCount());
            Assert.Equal(StarCount.Star2, star.StarCount);
        }

        [Fact]
        public void RemovingAPackageThatIsNotStoredReturnsFalse()
        {
            using var folder = new TempDataFolder();

            // Nothing was saved in this folder, so package 100330 is absent and RemovePackage must
            // report false.
            Assert.False(new MyPackagesData().RemovePackage(100330));
        }

        [Fact]
        public void UpgradeMovesVersionOneProfileToV2()
        {
            using var folder = new TempDataFolder();
            var userData = new UserData();
            var upgrade = new DbVersionUpdate(userData, new PackagesData());
            // The new-user version is set first, and the old profile is then written with
            // UserVersion forced to 1, so the upgrade starts from a version-one file.
            upgrade.SetDbVersionForNewUser();
            using (var db = new LiteDatabase(upgrade.ProfileConnection))
            {
                // The old profile keeps WeChat-specific fields, and the assertions below expect
                // them on the generic bind fields of UserProfileV2 with type Wechat.
                db.GetCollection<UserProfile>().Insert(new UserProfile { GuestId = "old-guest", AccessToken = "old-token", WeChatUserId = "wx-1", WeChatUsername = "Wei" });
                db.UserVersion = 1;
            }

            upgrade.UpgradeDbVersion();

            var profile = new UserData().LoadProfile();
            Assert.Equal("old-guest", profile.GuestId);
            Assert.Equal("wx-1", profile.BindAccountUserId);
            Assert.Equal(BindAccountType.Wechat, profile.BindAccountTypeId);
            // The upgrade also puts the old token into AppConstants.EvroTroApiToken.
            Assert.Equal("old-token", Core.AppConstants.EvroTroApiToken);
            using (var db = new LiteDatabase(upgrade.ProfileConnection))
            {
                // After the upgrade the file reports version 4, and the old UserProfile collection
                // has been removed.
                Assert.Equal(4, db.UserVersion);
                Assert.False(db.CollectionExists(nameof(UserProfile)));
            }
        }
    }
}
