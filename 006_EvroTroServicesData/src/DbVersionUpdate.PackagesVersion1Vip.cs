/*
 * Assigns each known package a level, a VIP flag and a position within its level, based on which
 * of seven fixed Id lists contains its Id. The word star counts that belong to a reassigned
 * package get the same level and are saved one by one through _packagesData. Packages are changed
 * in place and handed back; saving them is left to the caller. The last group also gets new
 * titles.
 */
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Data.Models;
using Xamarin.Forms.Internals;

namespace EvroTro.Services.Data
{
    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        /// <summary>
        /// Returns the same packages sequence it receives, with matched items changed; packages
        /// whose Id is in none of the lists keep all their fields. Each Id list is checked in turn,
        /// so an Id that appeared in two lists would take only the first match.
        /// </summary>
        private IEnumerable<Package> UpdatePackagesVIPV1(IEnumerable<Package> packages, IEnumerable<WordStarCount> starCounts)
        {
            // Each branch below has the same shape: a level number, a VIP flag, and an Id list
            // whose order sets PackagesSequence.
            foreach (var package in packages)
            {
                // PackagesSequence is the 1-based position of the Id in this same literal list, so
                // the list is effectively written twice and both copies must stay in the same
                // order. For example, Id 255 is third here, giving sequence 3 and level 1.
                if (new[] { 100194, 100195, 255, 100196, 100198, 100199, 100200, 100201 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 100194, 100195, 255, 100196, 100198, 100199, 100200, 100201 }.IndexOf(package.Id) + 1;
                    package.IsVip = false;
                    package.Level = 1;
                    // Where is deferred, so the filter runs over every star count again each time
                    // it is enumerated, once for Any and once for the loop.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    // With no matching star counts, nothing is saved and only the package fields
                    // change.
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 1;
                            // Each star count is saved as soon as its level changes, so a failure
                            // part-way leaves the earlier star counts already stored.
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (new[] { 100202, 100203, 100204, 100205, 100206 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 100202, 100203, 100204, 100205, 100206 }.IndexOf(package.Id) + 1;
                    package.IsVip = false;
                    package.Level = 2;
                    // Level 2 is also non-VIP; for example, Id 100204 sits third in its list,
                    // giving sequence 3.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 2;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (new[] { 46, 48, 50, 68, 70, 214, 216, 217 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 46, 48, 50, 68, 70, 214, 216, 217 }.IndexOf(package.Id) + 1;
                    package.IsVip = true;
                    package.Level = 3;
                    // Levels 3, 4, 5 and 8 are the VIP groups; their star counts are moved to the
                    // same level as the package.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 3;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (new[] { 218, 233, 395, 396, 414, 416, 417, 418 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 218, 233, 395, 396, 414, 416, 417, 418 }.IndexOf(package.Id) + 1;
                    package.IsVip = true;
                    package.Level = 4;
                    // For example, Id 396 is fourth in the level 4 list, so its sequence is 4.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 4;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (new[] { 425, 464, 478, 482, 493, 506, 507, 508, 510 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 425, 464, 478, 482, 493, 506, 507, 508, 510 }.IndexOf(package.Id) + 1;
                    package.IsVip = true;
                    package.Level = 5;
                    // This list has nine Ids, so sequences here run from 1 to 9.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 5;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (new[] { 100230, 100231, 100232, 100233, 100234 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 100230, 100231, 100232, 100233, 100234 }.IndexOf(package.Id) + 1;
                    package.IsVip = true;
                    package.Level = 8;
                    // Level 8 follows level 5 directly, with no levels between them assigned here.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 8;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }
                }
                else if (new[] { 100190, 100281, 100282, 100191, 100283, 100192, 100284, 100285, 100286, 100193 }.Contains(package.Id))
                {
                    package.PackagesSequence = new[] { 100190, 100281, 100282, 100191, 100283, 100192, 100284, 100285, 100286, 100193 }.IndexOf(package.Id) + 1;
                    package.IsVip = false;
                    package.Level = 100;
                    // The level 100 group is non-VIP. Its list interleaves the two Id ranges, so
                    // for example Id 100283 is fifth and gets sequence 5, while 100191 is fourth.
                    var wordStarCount = starCounts.Where(starCount => starCount.PackageId == package.Id);
                    if (wordStarCount.Any())
                    {
                        foreach (var starCount in wordStarCount)
                        {
                            starCount.Level = 100;
                            _packagesData.SaveWordStarCount(starCount);
                        }
                    }

                    // Only this group gets new titles, and every Id in its list has a title
                    // branch. The titles are set after the star counts are saved and apply only to
                    // the package object.
                    if (package.Id == 100190)
                    {
                        package.Title = @"Ancient great JSP";
                    }
                    else if (package.Id == 100281)
                    {
                        package.Title = @"New word G-missing monster";
                    }
                    else if (package.Id == 100282)
                    {
                        package.Title = @"New Words JR-Barbarian";
                    }
                    else if (package.Id == 100191)
                    {
                        package.Title = @"JSP New Words Nine brush master";
                    }
                    else if (package.Id == 100283)
                    {
                        package.Title = @"New word jr - ninja";
                    }
                    else if (package.Id == 100192)
                    {
                        package.Title = @"JSP New Words palanquin system";
                    }
                    else if (package.Id == 100284)
                    {
                        package.Title = @"New word jr - Silver player";
                    }
                    else if (package.Id == 100285)
                    {
                        package.Title = @"New word jr - golden king of the arena";
                    }
                    else if (package.Id == 100286)
                    {
                        package.Title = @"New Words JR-Platinum War God";
                    }
                    else if (package.Id == 100193)
                    {
                        package.Title = @"Jaw New Words-Crown Leader";
                    }
                }
            }

            // Because the packages were changed in place, the returned sequence carries the new
            // levels, flags, sequences and titles for the caller to persist.
            return packages;
        }
    }
}
