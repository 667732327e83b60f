/*
 * Brings the two LiteDB stores, the user profile database and the package database, up to their
 * current schema by reading and writing each database's UserVersion number. SetDbVersionForNewUser
 * stamps fresh databases straight at the final numbers, 4 and 6, so UpgradeDbVersion finds nothing
 * to do for them. UpgradeDbVersion runs a chain of if blocks for each database. Each block handles
 * one version, migrates through the injected user and package data services, then raises the
 * version so the next block in the same call picks it up. The profile database is finished and
 * closed before the package database is opened.
 */
using EvroTro.Core;
using EvroTro.Services.Data.Models;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvroTro.Services.Data
{
    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        /// <summary>
        /// Used by the profile steps to save, reload and re-serialize profile and achievement data.
        /// </summary>
        public IUserData _userData;
        /// <summary>
        /// Supplies the package list and word star counts that the package steps read and save.
        /// </summary>
        public IPackagesData _packagesData;

        public DbVersionUpdate(IUserData userData, IPackagesData packagesData)
        {
            _userData = userData;
            _packagesData = packagesData;
        }

        /// <summary>
        /// Each database is opened only long enough to set its header value and no collection is
        /// touched, so any data already present keeps its old shape.
        /// </summary>
        public void SetDbVersionForNewUser()
        {
            using (var db = new LiteDatabase(ProfileConnection))
            {
                db.UserVersion = (ushort)4;
            }

            using (var packageRepo = new LiteRepository(PackageConnection))
            {
                packageRepo.Database.UserVersion = (ushort)6;
            }
        }

        /// <summary>
        /// A profile database at version 1 runs the 1, 2 and 3 blocks in one call and ends at 4; a
        /// package database at 0 likewise runs all six package blocks and ends at 6. A version
        /// outside those ranges triggers no block.
        /// </summary>
        public void UpgradeDbVersion()
        {
            try
            {
                using (var db = new LiteDatabase(ProfileConnection))
                {
                    if (db.UserVersion == 1)
                    {
                        // Migrate User Profile v1 to v2
                        var userProfileCol = db.GetCollection<UserProfile>();
                        // FindOne with an always-true predicate returns the first stored profile;
                        // the code treats the collection as holding a single profile.
                        var userProfile = userProfileCol.FindOne(x => true);

                        // The old collection is dropped only after the converted profile is saved,
                        // so a failure in either leaves the old profile and the version at 1.
                        var userProfileV2 = ConvertToV2(userProfile);
                        _userData.SaveProfile(userProfileV2);
                        db.DropCollection(userProfileCol.Name);
                        MessagingCenter.Send<string>("", "");
                        // Sets the shared API token from the migrated profile, so code reading
                        // AppConstants after the upgrade uses the token that was just saved.
                        AppConstants.EvroTroApiToken = userProfileV2.AccessToken;

                        db.UserVersion = (ushort)2;
                    }

                    if (db.UserVersion == 2)
                    {
                        var userProfileColV2 = db.GetCollection<UserProfileV2>();
                        var userProfileV2 = userProfileColV2.FindOne(x => true);

                        // The typed profile is turned into a raw BsonDocument with the global
                        // mapper so one field can be deleted. Updating through the untyped
                        // collection of the same name writes that document back whole, so the
                        // stored profile no longer carries BindAccountProfileImage.
                        var dataJson = LiteDB.BsonMapper.Global.ToDocument(userProfileV2);
                        dataJson.Remove("BindAccountProfileImage");
                        db.GetCollection(userProfileColV2.Name).Update(dataJson);
                        // The stored document was changed directly here rather than through the
                        // service, so the service is told to reload the profile.
                        _userData.ReloadUserProfile();

                        db.UserVersion = (ushort)3;
                    }

                    if (db.UserVersion == 3)
                    {
                        var userAchievementCol = db.GetCollection<UserAchievementV2>();
                        // English and Chinese achievements are looked up separately; either may be
                        // missing, and a null result skips that language.
                        var userAchievementEnglish = userAchievementCol.FindOne(x => x.LanguageId == EnumLanguage.english);
                        var userAchievementChinese = userAchievementCol.FindOne(x => x.LanguageId == EnumLanguage.chinese);

                        if (userAchievementEnglish != null)
                        {
                            var data = _userData.UserAchievementEnglishDeserialize(userAchievementEnglish.UserAchievementData);
                            // Round-trips the data: the language-specific deserializer reads the
                            // old JSON and UserAchievementToJson rewrites it, taking English data
                            // as its first argument and Chinese as its second, with the other left
                            // null.
                            userAchievementEnglish.UserAchievementData = _userData.UserAchievementToJson(data, null, EnumLanguage.english);
                            _userData.SaveUserAchievement(userAchievementEnglish, EnumLanguage.english);
                        }
                        if (userAchievementChinese != null)
                        {
                            var data = _userData.UserAchievementChineseDeserialize(userAchievementChinese.UserAchievementData);
                            userAchievementChinese.UserAchievementData = _userData.UserAchievementToJson(null, data, EnumLanguage.chinese);
                            _userData.SaveUserAchievement(userAchievementChinese, EnumLanguage.chinese);
                        }

                        db.UserVersion = (ushort)4;
                    }
                }

                using (var packageRepo = new LiteRepository(PackageConnection))
                {
                    if (packageRepo.Database.UserVersion == 0)
                    {
                        // Package Ver->1		
                        var packagesFree = _packagesData.LoadPackages().Where(p => p.PackageType == PackageType.Free);
                        var packagesVIP = _packagesData.LoadPackages().Where(p => p.PackageType == PackageType.VIP);
                        var wordStarCounts = _packagesData.LoadWordStarCount();
                        var packageUpdatedFree = UpdatePackagesFreeV1(packagesFree, wordStarCounts);
                        var packageUpdatedVIP = UpdatePackagesVIPV1(packagesVIP, wordStarCounts);

                        packageRepo.Upsert(packageUpdatedFree);
                        packageRepo.Upsert(packageUpdatedVIP);
                        _packagesData.ReloadPackages();
                        packageRepo.Database.UserVersion = (ushort)1;
                    }

                    if (packageRepo.Database.UserVersion == 1)
                    {
                        // Package Ver->2
                        int[] hardpackageOld = new int[] { 100327, 100328, 100329, 100330, 100337, 100287, 100288, 259, 100207, 100208 };
                        var hardpackageNew = _packagesData.LoadPackages().Select(x => x.Id).ToArray();
                        var removedPackage = hardpackageOld.Except(hardpackageNew);
                        if (removedPackage.Any())
                        {
                            UpdatePackageVer2(removedPackage);
                        }

                        var packageUpdated = UpdatePackageVer2();
                        packageRepo.Upsert(packageUpdated);
                        packageRepo.Database.UserVersion = (ushort)2;
                    }

                    if (packageRepo.Database.UserVersion == 2)
                    {
                        // Package v3		
                        PreparePackageVer3();

                        // PreparePackageVer3 runs first, then UpdatePackageVer3 supplies the rows
                        // that are upserted before the version becomes 3.
                        var packageUpdated = UpdatePackageVer3();
                        packageRepo.Upsert(packageUpdated);
                        packageRepo.Database.UserVersion = (ushort)3;
                    }

                    if (packageRepo.Database.UserVersion == 3)
                    {
                        // Package v4		
                        var packageUpdated = UpdatePackageVer4();
                        // The v4, v5 and v6 steps share one pattern: build rows, upsert, then
                        // raise the version. An exception from an update method therefore stops
                        // before that step's version is written, and the step runs again on the
                        // next call.
                        packageRepo.Upsert(packageUpdated);
                        packageRepo.Database.UserVersion = (ushort)4;
                    }

                    if (packageRepo.Database.UserVersion == 4)
                    {
                        // Package v5		
                        var packageUpdated = UpdatePackageVer5();
                        packageRepo.Upsert(packageUpdated);
                        packageRepo.Database.UserVersion = (ushort)5;
                    }

                    if (packageRepo.Database.UserVersion == 5)
                    {
                        // Package v6		
                        var packageUpdated = UpdatePackageVer6();
                        packageRepo.Upsert(packageUpdated);
                        packageRepo.Database.UserVersion = (ushort)6;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the remaining steps and reaches the caller; versions already
                // set by blocks that finished earlier are not undone here.
                throw e;
            }
        }

        /// <summary>
        /// Copies the id, guest id, access token and registration method, then folds the separate
        /// WeChat and Facebook fields into one bound account. WeChat wins wherever its value is
        /// non-empty, and each field chooses its source on its own. Example: an empty WeChatUserId
        /// with FacebookUserId 42 gives BindAccountUserId "42" and BindAccountTypeId 1, while a
        /// non-empty WeChatUserId gives type 2. If neither source is set, that field keeps its
        /// default.
        /// </summary>
        UserProfileV2 ConvertToV2(UserProfile profile)
        {
            var p = new UserProfileV2 { };
            p.Id = profile.Id;
            p.GuestId = profile.GuestId;
            p.AccessToken = profile.AccessToken;
            p.RegistrationMethod = profile.RegistrationMethod;
            if (!String.IsNullOrEmpty(profile.WeChatToken) || !String.IsNullOrEmpty(profile.FacebookToken))
            {
                p.BindAccountAccessToken = String.IsNullOrEmpty(profile.WeChatToken) ? profile.FacebookToken : profile.WeChatToken;
            }
            if (!String.IsNullOrEmpty(profile.WeChatUsername) || !String.IsNullOrEmpty(profile.FacebookUsername))
            {
                p.BindAccountUsername = String.IsNullOrEmpty(profile.WeChatUsername) ? profile.FacebookUsername : profile.WeChatUsername;
            }
            if (!String.IsNullOrEmpty(profile.WeChatUserId) || profile.FacebookUserId != 0)
            {
                p.BindAccountUserId = !String.IsNullOrEmpty(profile.WeChatUserId) ? profile.WeChatUserId : profile.FacebookUserId.ToString();
                p.BindAccountTypeId = (BindAccountType)(String.IsNullOrEmpty(profile.WeChatUserId) ? 1 : 2);
            }
            return p;
        }

        /// <summary>
        /// Assigns levels and ordering to free packages from four fixed id tables. The tables share
        /// no id, so at most one branch runs per package. Level 3 packages are also marked IsVip.
        /// Every word star count for a matched package gets the same level and is saved at once,
        /// before the caller upserts the packages. Packages in no table are returned unchanged.
        /// </summary>
        IEnumerable<Package> UpdatePackagesFreeV1(IEnumerable<Package> packages, IEnumerable<WordStarCount> wordStarCounts)
        {
            var packagesWithBadge = packages;

            int[] level1 = new int[] { 100298, 100299, 100300, 100301, 100304, 100303, 100329, 100330 };
            int[] level2 = new int[] { 100337, 100302, 100305, 100306, 100307, 100311, 100309, 100310 };
            int[] level3 = new int[] { 100308, 100326 };
            int[] level100 = new int[] { 100314, 100315, 100324, 100325, 100316 };

            foreach (var package in packagesWithBadge)
            {
                // IndexOf on these arrays is the IEnumerable extension from
                // Xamarin.Forms.Internals. The sequence is the one-based table position, so 100300
                // at index 2 gets sequence 3.
                if (level1.Contains(package.Id))
                {
                    package.PackagesSequence = level1.IndexOf(package.Id) + 1;
                    package.Level = 1;
                    var hasStarCounts = wordStarCounts.Where(x => x.PackageId == package.Id);
                    if (hasStarCounts.Any())
                    {
                        foreach (var starCount in hasStarCounts)
                        {
                            starCount.Level = 1;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (level2.Contains(package.Id))
                {
                    package.PackagesSequence = level2.IndexOf(package.Id) + 1;
                    package.Level = 2;
                    var hasStarCounts = wordStarCounts.Where(x => x.PackageId == package.Id);
                    if (hasStarCounts.Any())
                    {
                        foreach (var starCount in hasStarCounts)
                        {
                            starCount.Level = 2;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (level3.Contains(package.Id))
                {
                    package.PackagesSequence = level3.IndexOf(package.Id) + 1;
                    package.Level = 3;
                    package.IsVip = true;
                    var hasStarCounts = wordStarCounts.Where(x => x.PackageId == package.Id);
                    if (hasStarCounts.Any())
                    {
                        foreach (var starCount in hasStarCounts)
                        {
                            starCount.Level = 3;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (level100.Contains(package.Id))
                {
                    package.PackagesSequence = level100.IndexOf(package.Id) + 1;
                    package.Level = 100;
                    var hasStarCounts = wordStarCounts.Where(x => x.PackageId == package.Id);
                    if (hasStarCounts.Any())
                    {
                        foreach (var starCount in hasStarCounts)
                        {
                            starCount.Level = 100;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
            }
            // Returns the same sequence object that was passed in, with its packages changed in
            // the loop and nothing filtered out.
            return packagesWithBadge;
        }
    }
}
