/*
 * Renames a fixed set of packages and their words for the version 6 to 7 data step. One private
 * method loads every package through _packagesData, keeps those whose PackageId equals
 * Constants.PackageIds.MainV7, and walks them once. For each package, a switch on its Id picks new
 * values for Title and TanslationTitle. A nested switch on each word's Id, within that package's
 * Words, picks the word's new Title. Packages and words whose Id matches no case pass through
 * unchanged, and every filtered package is returned in a new list; nothing here writes the changes
 * back to storage.
 */
using EvroTro.Services.Data;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Data.Models;
using static EvroTro.Services.Data.Constants.Tables;
using s = EvroTro.Services.Data.Constants.Strings;

namespace EvroTro.Services.Data
{
    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        #region Version 6 to 7

        /// <summary>
        /// Takes no arguments and works only from what LoadPackages returns. The result is a List
        /// that is filled before returning, so enumerating it again neither reloads nor renames
        /// anything. Renaming is done by assigning onto the objects the load produced, so the
        /// returned list holds those same objects with their new titles. The caller must persist
        /// them if the change is to last. Running the method again assigns the same fixed strings,
        /// because no title is built from its old value.
        /// </summary>
        IEnumerable<Package> PackageTitlesv6tov7()
        {
            // LoadPackages is called once, here, but Where is deferred: the PackageId test runs
            // package by package as the foreach below pulls items. Only packages whose PackageId
            // equals Constants.PackageIds.MainV7 reach the switch. A package carrying one of the
            // Ids handled below but a different PackageId is left out of the result entirely, not
            // merely left unrenamed. If LoadPackages returned null, Where would throw
            // ArgumentNullException before any renaming starts.
            var oldTV = _packagesData.LoadPackages().Where(t => t.PackageId == Constants.PackageIds.MainV7);
            // Starts empty, so when no package passes the filter the method returns an empty list,
            // not null.
            List<Package> packages = new List<Package>();
            // Each pass edits one package and then adds it to packages, so the output keeps the
            // order in which LoadPackages yields items. The output count equals the number of
            // packages that passed the filter. Assigning properties on a package changes the
            // object, not the sequence being walked.
            foreach (var package in oldTV)
            {
                // The language allows each case label only once per switch, so a package Id maps
                // to at most one block. The labels are not in numeric order (100304 comes before
                // 100303, for example), which has no effect on which block runs. If the loaded
                // data holds two packages with the same Id, both go through the same block and get
                // identical titles.
                switch (package.Id)
                {
                    // Package 46 gets both title fields set to "Blocking". Its word block covers
                    // ten consecutive ids, 10001427 through 10001436; a word in this package with
                    // any other id keeps its existing Title. The package titles are assigned
                    // before the null check on Words, so a package 46 with no Words is still
                    // renamed and still returned.
                    case 46:
                        package.Title = "Blocking";
                        package.TanslationTitle = "Blocking";
                        // Words may be null, and this check skips only the word renames; every
                        // block repeats it. Without it the foreach would throw
                        // NullReferenceException and stop the whole update, so packages not yet
                        // visited would be neither renamed nor collected. An empty Words list
                        // passes the check and the loop runs zero times.
                        if(package.Words != null)
                        {
                            // Only the Title of each word is replaced. No other property of a word
                            // is assigned anywhere in this method.
                            foreach (var linkInfo in package.Words)
                            {
                                // Word ids are matched only inside the package that owns them. For
                                // example, id 10001427 found in package 50's Words would not be
                                // renamed, because that block lists only 10001447 to 10001456. An
                                // id not listed falls out of this switch, which has no default,
                                // and the word keeps its title.
                                switch (linkInfo.Id)
                                {
                                    // Worked example: a word with Id 10001427 in package 46 enters
                                    // this case and leaves with Title "Block my way", whatever it
                                    // held before. The break then returns control to the foreach
                                    // for the next word.
                                    case 10001427:
                                        linkInfo.Title = "Block my way";
                                        break;
                                    case 10001428:
                                        linkInfo.Title = "Block the riOpt";
                                        break;
                                    case 10001429:
                                        linkInfo.Title = "Blocking left";
                                        break;
                                    case 10001430:
                                        linkInfo.Title = "Blocking right";
                                        break;
                                    case 10001431:
                                        linkInfo.Title = "Blocking back";
                                        break;
                                    case 10001432:
                                        linkInfo.Title = "Blocking front";
                                        break;
                                    case 10001433:
                                        linkInfo.Title = "High block";
                                        break;
                                    case 10001434:
                                        linkInfo.Title = "Middle block";
                                        break;
                                    case 10001435:
                                        linkInfo.Title = "Low block";
                                        break;
                                    // 10001436 is the last id handled for package 46. A word with
                                    // Id 10001437 sitting in package 46 finds no case here,
                                    // because that id is listed only under package 48.
                                    case 10001436:
                                        linkInfo.Title = "Face the incoming attack";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 48 becomes "Defusing" in both title fields. Its block handles
                    // 10001437 to 10001446, directly after package 46's range, so the two blocks
                    // together rename twenty consecutive ids, 10001427 to 10001446, with no id in
                    // both.
                    case 48:
                        package.Title = "Defusing";
                        package.TanslationTitle = "Defusing";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001437:
                                        linkInfo.Title = "Counter defused";
                                        break;
                                    // Trace: Id 10001438 in package 48 becomes "Bounced defused".
                                    // The same id in any other package is not matched, since it
                                    // appears in this block only.
                                    case 10001438:
                                        linkInfo.Title = "Bounced defused";
                                        break;
                                    case 10001439:
                                        linkInfo.Title = "Technique defused";
                                        break;
                                    case 10001440:
                                        linkInfo.Title = "Circular defused";
                                        break;
                                    case 10001441:
                                        linkInfo.Title = "Thrust defused";
                                        break;
                                    case 10001442:
                                        linkInfo.Title = "Spinout defused";
                                        break;
                                    case 10001443:
                                        linkInfo.Title = "Riposte defused";
                                        break;
                                    case 10001444:
                                        linkInfo.Title = "Chop defused";
                                        break;
                                    case 10001445:
                                        linkInfo.Title = "Block defused";
                                        break;
                                    case 10001446:
                                        linkInfo.Title = "Sweep defused";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 50 becomes "Location", and ids 10001447 to 10001456 are renamed. The
                    // strings are stored exactly as written, so any later lookup that compares
                    // Title text has to use these literals character for character.
                    case 50:
                        package.Title = "Location";
                        package.TanslationTitle = "Location";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001447:
                                        linkInfo.Title = "Away from the enemynn";
                                        break;
                                    case 10001448:
                                        linkInfo.Title = "Attack at me";
                                        break;
                                    case 10001449:
                                        linkInfo.Title = "Close the gap";
                                        break;
                                    case 10001450:
                                        linkInfo.Title = "Enemy advancing";
                                        break;
                                    case 10001451:
                                        linkInfo.Title = "Enemy approaching";
                                        break;
                                    case 10001452:
                                        linkInfo.Title = "Enemy attacking";
                                        break;
                                    case 10001453:
                                        linkInfo.Title = "Enemy left";
                                        break;
                                    case 10001454:
                                        linkInfo.Title = "Enemy right";
                                        break;
                                    case 10001455:
                                        linkInfo.Title = "Enemy leaving";
                                        break;
                                    case 10001456:
                                        linkInfo.Title = "Enemy retreating";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 68 becomes "Speed" and renames ids 10001457 to 10001466. Each
                    // assignment is unconditional within its case, so a word that already holds
                    // its target title is simply written again with the same value.
                    case 68:
                        package.Title = "Speed";
                        package.TanslationTitle = "Speed";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: a word 10001457 becomes "Quick" and 10001461 becomes
                                    // "Fast". Both are plain literals, so two different ids can
                                    // carry titles of related meaning without any link between
                                    // them in the data.
                                    case 10001457:
                                        linkInfo.Title = "Quick";
                                        break;
                                    case 10001458:
                                        linkInfo.Title = "Slow";
                                        break;
                                    case 10001459:
                                        linkInfo.Title = "Many";
                                        break;
                                    case 10001460:
                                        linkInfo.Title = "Few";
                                        break;
                                    case 10001461:
                                        linkInfo.Title = "Fast";
                                        break;
                                    case 10001462:
                                        linkInfo.Title = "Hard";
                                        break;
                                    case 10001463:
                                        linkInfo.Title = "Easy";
                                        break;
                                    case 10001464:
                                        linkInfo.Title = "Good";
                                        break;
                                    case 10001465:
                                        linkInfo.Title = "Bad";
                                        break;
                                    case 10001466:
                                        linkInfo.Title = "Weak";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 70 becomes "Time", and ids 10001467 to 10001476 are renamed.
                    // Counting the ranges of packages 46, 48, 50 and 68 before it, these five
                    // blocks cover the fifty ids 10001427 to 10001476 with no overlap, ten per
                    // package.
                    case 70:
                        package.Title = "Time";
                        package.TanslationTitle = "Time";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: Id 10001467 becomes "One day". The next nine ids
                                    // follow in the order written, ending at 10001476 "Normal
                                    // time".
                                    case 10001467:
                                        linkInfo.Title = "One day";
                                        break;
                                    case 10001468:
                                        linkInfo.Title = "One night";
                                        break;
                                    case 10001469:
                                        linkInfo.Title = "This week";
                                        break;
                                    case 10001470:
                                        linkInfo.Title = "This month";
                                        break;
                                    case 10001471:
                                        linkInfo.Title = "This year";
                                        break;
                                    case 10001472:
                                        linkInfo.Title = "Duration";
                                        break;
                                    case 10001473:
                                        linkInfo.Title = "Faster";
                                        break;
                                    case 10001474:
                                        linkInfo.Title = "Slower";
                                        break;
                                    case 10001475:
                                        linkInfo.Title = "Rest";
                                        break;
                                    case 10001476:
                                        linkInfo.Title = "Normal time";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 214 becomes "Left arm" and renames 10001477 to 10001486. The first
                    // id, 10001477, receives plain "Targeted" with no side word, while the rest
                    // carry a left-side name. The code treats all of them alike; only the literal
                    // differs.
                    case 214:
                        package.Title = "Left arm";
                        package.TanslationTitle = "Left arm";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001477:
                                        linkInfo.Title = "Targeted";
                                        break;
                                    case 10001478:
                                        linkInfo.Title = "Left Elbow";
                                        break;
                                    case 10001479:
                                        linkInfo.Title = "Left Shoulder";
                                        break;
                                    case 10001480:
                                        linkInfo.Title = "Left Bicep";
                                        break;
                                    case 10001481:
                                        linkInfo.Title = "Left Deltoid";
                                        break;
                                    case 10001482:
                                        linkInfo.Title = "Left Pectoral";
                                        break;
                                    case 10001483:
                                        linkInfo.Title = "Left Lower arm";
                                        break;
                                    case 10001484:
                                        linkInfo.Title = "Left Forearm";
                                        break;
                                    case 10001485:
                                        linkInfo.Title = "Left Hand";
                                        break;
                                    case 10001486:
                                        linkInfo.Title = "Lower left arm outward";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 216 becomes "Right arm" and renames 10001487 to 10001496. Its
                    // targeted entry is the last id, 10001496 ("Right Targeted"), not the first as
                    // in package 214. A given meaning does not sit at the same offset in every
                    // block, so each id has to be read from its own case.
                    case 216:
                        package.Title = "Right arm";
                        package.TanslationTitle = "Right arm";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001487:
                                        linkInfo.Title = "Right Elbow";
                                        break;
                                    case 10001488:
                                        linkInfo.Title = "Right Shoulder";
                                        break;
                                    case 10001489:
                                        linkInfo.Title = "Right Bicep";
                                        break;
                                    case 10001490:
                                        linkInfo.Title = "Right Deltoid";
                                        break;
                                    case 10001491:
                                        linkInfo.Title = "Right Pectoral";
                                        break;
                                    case 10001492:
                                        linkInfo.Title = "Right Lower arm";
                                        break;
                                    case 10001493:
                                        linkInfo.Title = "Right Forearm";
                                        break;
                                    case 10001494:
                                        linkInfo.Title = "Right Hand";
                                        break;
                                    case 10001495:
                                        linkInfo.Title = "Lower right arm outward";
                                        break;
                                    case 10001496:
                                        linkInfo.Title = "Right Targeted";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 217 becomes "Both" and renames 10001497 to 10001506. Packages 214,
                    // 216 and 217 together cover the thirty ids 10001477 to 10001506. No case in
                    // this method handles any id from 10001507 up to 10001676, so words with such
                    // ids keep their titles in whatever package holds them.
                    case 217:
                        package.Title = "Both";
                        package.TanslationTitle = "Both";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001497:
                                        linkInfo.Title = "Lower both arms outward";
                                        break;
                                    case 10001498:
                                        linkInfo.Title = "Back of Both Elbows";
                                        break;
                                    case 10001499:
                                        linkInfo.Title = "Both Deltoids";
                                        break;
                                    case 10001500:
                                        linkInfo.Title = "Both Pectorals";
                                        break;
                                    case 10001501:
                                        linkInfo.Title = "Lower both arms inward";
                                        break;
                                    case 10001502:
                                        linkInfo.Title = "Front of Both Elbows";
                                        break;
                                    case 10001503:
                                        linkInfo.Title = "Lower both arms";
                                        break;
                                    case 10001504:
                                        linkInfo.Title = "Both Shoulders";
                                        break;
                                    case 10001505:
                                        linkInfo.Title = "Both Elbows";
                                        break;
                                    case 10001506:
                                        linkInfo.Title = "Both Arms";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100194 also becomes "Left arm", the same title package 214 receives,
                    // so after the update the two packages differ only by Id. This block is longer
                    // than most, with thirteen ids from 10001171 to 10001183.
                    case 100194:
                        package.Title = "Left arm";
                        package.TanslationTitle = "Left arm";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // The parentheses in "(Lower left arm) Outward" are part of
                                    // the stored string. Nothing here strips or interprets them.
                                    case 10001171:
                                        linkInfo.Title = "(Lower left arm) Outward";
                                        break;
                                    case 10001172:
                                        linkInfo.Title = "Left arm Elbow";
                                        break;
                                    case 10001173:
                                        linkInfo.Title = "Left arm Shoulder";
                                        break;
                                    case 10001174:
                                        linkInfo.Title = "Left arm Bicep";
                                        break;
                                    case 10001175:
                                        linkInfo.Title = "Left arm Deltoid";
                                        break;
                                    case 10001176:
                                        linkInfo.Title = "Left arm Pectoral";
                                        break;
                                    case 10001177:
                                        linkInfo.Title = "Left arm Lower arm";
                                        break;
                                    case 10001178:
                                        linkInfo.Title = "Left arm Forearm";
                                        break;
                                    case 10001179:
                                        linkInfo.Title = "Left arm Hand";
                                        break;
                                    case 10001180:
                                        linkInfo.Title = "(Lower left arm) Inward";
                                        break;
                                    case 10001181:
                                        linkInfo.Title = "Left arm";
                                        break;
                                    case 10001182:
                                        linkInfo.Title = "Left arm Targeted";
                                        break;
                                    case 10001183:
                                        linkInfo.Title = "Back of Left arm Elbow";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100195 becomes "Right arm", the same new title as package 216. It
                    // renames thirteen ids, 10001184 to 10001196, starting right after package
                    // 100194's last id, 10001183.
                    case 100195:
                        package.Title = "Right arm";
                        package.TanslationTitle = "Right arm";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: Id 10001184 becomes "(Lower right arm) Up" and
                                    // 10001186 becomes "(Lower right arm) Down". The parenthesised
                                    // prefix is stored as part of each title.
                                    case 10001184:
                                        linkInfo.Title = "(Lower right arm) Up";
                                        break;
                                    case 10001185:
                                        linkInfo.Title = "Front of right arm Elbow";
                                        break;
                                    case 10001186:
                                        linkInfo.Title = "(Lower right arm) Down";
                                        break;
                                    case 10001187:
                                        linkInfo.Title = "(Lower right arm) Forward";
                                        break;
                                    case 10001188:
                                        linkInfo.Title = "(Lower right arm) Temple";
                                        break;
                                    case 10001189:
                                        linkInfo.Title = "Right Arm Neck";
                                        break;
                                    case 10001190:
                                        linkInfo.Title = "(Lower right arm) Backward";
                                        break;
                                    case 10001191:
                                        linkInfo.Title = "Right Arm Outer Thigh";
                                        break;
                                    case 10001192:
                                        linkInfo.Title = "(Lower right arm) Outward";
                                        break;
                                    case 10001193:
                                        linkInfo.Title = "Right Arm hand";
                                        break;
                                    case 10001194:
                                        linkInfo.Title = "(Lower right arm) Inward";
                                        break;
                                    case 10001195:
                                        linkInfo.Title = "Right Arm";
                                        break;
                                    case 10001196:
                                        linkInfo.Title = "Left Arm Targeted";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 255 becomes "Both arms". Its word ids, 999252 to 999261, are six
                    // digits long, unlike the eight-digit ids in most blocks. The switch compares
                    // plain integers, so the width has no effect on matching.
                    case 255:
                        package.Title = "Both arms";
                        package.TanslationTitle = "Both arms";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: a word 999252 in package 255 becomes "(Lower both
                                    // arms) Backward". A word with that id in any other package is
                                    // left alone, since no other block lists it.
                                    case 999252:
                                        linkInfo.Title = "(Lower both arms) Backward";
                                        break;
                                    case 999253:
                                        linkInfo.Title = "Both arms Outer Thigh";
                                        break;
                                    case 999254:
                                        linkInfo.Title = "(Lower both arms) Outward";
                                        break;
                                    case 999255:
                                        linkInfo.Title = "Both arms below hand";
                                        break;
                                    case 999256:
                                        linkInfo.Title = "(Lower both arms) Inward";
                                        break;
                                    case 999257:
                                        linkInfo.Title = "Both arms";
                                        break;
                                    case 999258:
                                        linkInfo.Title = "Both arms Targeted";
                                        break;
                                    case 999259:
                                        linkInfo.Title = "Back of Both arms Elbow";
                                        break;
                                    case 999260:
                                        linkInfo.Title = "(Lower both arms) Up";
                                        break;
                                    case 999261:
                                        linkInfo.Title = "Front of Both arms Elbow";
                                        break;

                                }
                            }
                        }
                        break;
                    case 100196:
                        package.Title = "Left facial";
                        package.TanslationTitle = "Left facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10001197 becomes "Left Temple". Package 100206 gives
                                    // its id 10001302 the identical string, so these two words end
                                    // with equal titles.
                                    case 10001197:
                                        linkInfo.Title = "Left Temple";
                                        break;
                                    case 10001198:
                                        linkInfo.Title = "Left Outside Eye";
                                        break;
                                    case 10001199:
                                        linkInfo.Title = "Left Zygomatic";
                                        break;
                                    case 10001200:
                                        linkInfo.Title = "Left Mouth";
                                        break;
                                    case 10001201:
                                        linkInfo.Title = "Left Masseter";
                                        break;
                                    case 10001202:
                                        linkInfo.Title = "Left Jaw";
                                        break;
                                    case 10001203:
                                        linkInfo.Title = "Left Near side of Jaw";
                                        break;
                                    case 10001204:
                                        linkInfo.Title = "Left Cheeks";
                                        break;
                                    case 10001205:
                                        linkInfo.Title = "Left Far side of Jaw";
                                        break;
                                    case 10001206:
                                       
                                        linkInfo.Title = "On the Left orbit of Skull";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100198 also becomes "Left facial", like 100196. Its block starts at
                    // 10001217, so ids 10001207 to 10001216 are matched by no case in this method
                    // and keep their titles. Each title here is 100196's title at the same offset
                    // with " cheek" appended, mostly in lower case: 10001197 "Left Temple"
                    // corresponds to 10001217 "Left temple cheek".
                    case 100198:
                        package.Title = "Left facial";
                        package.TanslationTitle = "Left facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001217:
                                        linkInfo.Title = "Left temple cheek";
                                        break;
                                    case 10001218:
                                        linkInfo.Title = "Left outside eye cheek";
                                        break;
                                    case 10001219:
                                        linkInfo.Title = "Left zygomatic cheek";
                                        break;
                                    case 10001220:
                                        linkInfo.Title = "Left mouth cheek";
                                        break;
                                    case 10001221:
                                        linkInfo.Title = "Left masseter cheek";
                                        break;
                                    case 10001222:
                                        linkInfo.Title = "Left jaw cheek";
                                        break;
                                    case 10001223:
                                        linkInfo.Title = "Left near side of jaw cheek";
                                        break;
                                    case 10001224:
                                        linkInfo.Title = "Left cheeks cheek";
                                        break;
                                    case 10001225:
                                        linkInfo.Title = "Left far side of jaw cheek";
                                        break;
                                    case 10001226:

                                        linkInfo.Title = "On the Left orbit of Skull cheek";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100199 becomes "Right facial". Every case after it except 259
                    // assigns that same Title and TanslationTitle, so dozens of packages end up
                    // with identical title fields and differ only by Id. Its word ids run 10001227
                    // to 10001236, continuing from 100198's last id, 10001226.
                    case 100199:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: a word 10001227 here becomes "On the Right orbit of
                                    // Skull". Its mirror, 10001206 in package 100196, becomes "On
                                    // the Left orbit of Skull".
                                    case 10001227:
                                        linkInfo.Title = "On the Right orbit of Skull";
                                        break;
                                    case 10001228:
                                        linkInfo.Title = "Right Neck";
                                        break;
                                    case 10001229:
                                        linkInfo.Title = "Right Near side of Jaw";
                                        break;
                                    case 10001230:
                                        linkInfo.Title = "Right Ear";
                                        break;
                                    case 10001231:
                                        linkInfo.Title = "Right Cheeks";
                                        break;
                                    case 10001232:
                                        linkInfo.Title = "Right Far side of Jaw";
                                        break;
                                    case 10001233:
                                        linkInfo.Title = "Near Jaw Joint";
                                        break;
                                    case 10001234:
                                        linkInfo.Title = "Right Temple";
                                        break;
                                    case 10001235:
                                        linkInfo.Title = "Far Jaw Joint";
                                        break;
                                    case 10001236:

                                        linkInfo.Title = "Right Above Jaw";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100200 is titled "Right facial" again and renames 10001237 to
                    // 10001246. The package title is a fixed string and is never combined with
                    // anything, so any code that must tell these packages apart has to use Id.
                    case 100200:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001237:
                                        linkInfo.Title = "Right Back of head";
                                        break;
                                    case 10001238:
                                        linkInfo.Title = "Right Beneath Jaw";
                                        break;
                                    case 10001239:
                                        linkInfo.Title = "Under Chin";
                                        break;
                                    case 10001240:
                                        linkInfo.Title = "Right Thyroid Cartilage";
                                        break;
                                    case 10001241:
                                        linkInfo.Title = "Trachea";
                                        break;
                                    case 10001242:
                                        linkInfo.Title = "Right Sternocleidomastoid";
                                        break;
                                    case 10001243:
                                        linkInfo.Title = "Clavicle";
                                        break;
                                    case 10001244:
                                        linkInfo.Title = "Right Ear Bumb";
                                        break;
                                    case 10001245:
                                        linkInfo.Title = "Right Tragus";
                                        break;
                                    case 10001246:

                                        linkInfo.Title = "Right Lower Jaw";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100201 renames 10001247 to 10001256. The last of these, 10001256,
                    // gets "Right Far side of Jaw cheek", the same string given to 999298 in
                    // package 259 and to 10001326 in package 100208. A title alone therefore does
                    // not identify a word after this update.
                    case 100201:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10001247 becomes "Right Ear Cavity". Package 100206
                                    // gives 10001297 the left counterpart, "Left Ear Cavity".
                                    case 10001247:
                                        linkInfo.Title = "Right Ear Cavity";
                                        break;
                                    case 10001248:
                                        linkInfo.Title = "Right Temple cheek";
                                        break;
                                    case 10001249:
                                        linkInfo.Title = "Right Zygomatic cheek";
                                        break;
                                    case 10001250:
                                        linkInfo.Title = "Right Mouth cheek";
                                        break;
                                    case 10001251:
                                        linkInfo.Title = "Right Masseter cheek";
                                        break;
                                    case 10001252:
                                        linkInfo.Title = "Right Upper Neck";
                                        break;
                                    case 10001253:
                                        linkInfo.Title = "Right Jaw cheek";
                                        break;
                                    case 10001254:
                                        linkInfo.Title = "Right Lower Neck";
                                        break;
                                    case 10001255:
                                        linkInfo.Title = "Right Cheeks cheek";
                                        break;
                                    case 10001256:

                                        linkInfo.Title = "Right Far side of Jaw cheek";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100202 renames ten ids, 10001257 to 10001266. As in every block, the
                    // package titles are written before the Words check, so both title fields
                    // change even when this package has no words.
                    case 100202:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10001257 becomes "Mastoid Process", a title with no
                                    // side word. The side of a word is carried only by its
                                    // literal, never by the package title.
                                    case 10001257:
                                        linkInfo.Title = "Mastoid Process";
                                        break;
                                    case 10001258:
                                        linkInfo.Title = "Submadillary Gland";
                                        break;
                                    case 10001259:
                                        linkInfo.Title = "Adam's Apple";
                                        break;
                                    case 10001260:
                                        linkInfo.Title = "Right Cricoid Cartilage";
                                        break;
                                    case 10001261:
                                        linkInfo.Title = "Carotid Artery";
                                        break;
                                    case 10001262:
                                        linkInfo.Title = "Right Hyoid Bone";
                                        break;
                                    case 10001263:
                                        linkInfo.Title = "Parotid Gland";
                                        break;
                                    case 10001264:
                                        linkInfo.Title = "Right Submental Region";
                                        break;
                                    case 10001265:
                                        linkInfo.Title = "Suprasternal Notch";
                                        break;
                                    case 10001266:

                                        linkInfo.Title = "Right Near jaw Joint";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100203 covers ids 10001267 to 10001276. Trace: a word 10001270 in
                    // this package matches its fourth case and leaves as "Right SCM Lower Neck". A
                    // word 10001280 in the same package matches nothing here and keeps its old
                    // title, even though package 100204 would rename that id.
                    case 100203:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001267:
                                        linkInfo.Title = "Right SCM Upper Neck";
                                        break;
                                    case 10001268:
                                        linkInfo.Title = "Trapezies";
                                        break;
                                    case 10001269:
                                        linkInfo.Title = "Right Above Supraclavicular";
                                        break;
                                    case 10001270:
                                        linkInfo.Title = "Right SCM Lower Neck";
                                        break;
                                    case 10001271:
                                        linkInfo.Title = "Jugular Notch Neck";
                                        break;
                                    case 10001272:
                                        linkInfo.Title = "Right Digastric Neck";
                                        break;
                                    case 10001273:
                                        linkInfo.Title = "Right Supraclavicular Fossa";
                                        break;
                                    case 10001274:
                                        linkInfo.Title = "In Mouth";
                                        break;
                                    case 10001275:
                                        linkInfo.Title = "Right Sternocleidomastoid Region";
                                        break;
                                    case 10001276:

                                        linkInfo.Title = "Right Below Supraclavicular";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100204 renames 10001277 to 10001286. Word titles are fixed literals
                    // chosen per id and never derived from the package title, so 10001277 becomes
                    // "Left Clavicle" while the package itself becomes "Right facial".
                    case 100204:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10001277 becomes "Left Clavicle". Package 100200
                                    // gives 10001243 "Clavicle", a separate string with no side
                                    // word.
                                    case 10001277:
                                        linkInfo.Title = "Left Clavicle";
                                        break;
                                    case 10001278:
                                        linkInfo.Title = "Right Trapezies";
                                        break;
                                    case 10001279:
                                        linkInfo.Title = "Left Above Supraclavicular";
                                        break;
                                    case 10001280:
                                        linkInfo.Title = "Left SCM Lower Neck";
                                        break;
                                    case 10001281:
                                        linkInfo.Title = "Left Jugular Notch";
                                        break;
                                    case 10001282:
                                        linkInfo.Title = "Left Digastric Neck";
                                        break;
                                    case 10001283:
                                        linkInfo.Title = "Left Supraclavicular Fossa";
                                        break;
                                    case 10001284:
                                        linkInfo.Title = "Left SCM Upper Neck";
                                        break;
                                    case 10001285:
                                        linkInfo.Title = "Left Trapezies";
                                        break;
                                    case 10001286:

                                        linkInfo.Title = "Left Below Supraclavicular";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100205 renames 10001287 to 10001296. With ten cases per package
                    // across 100199 to 100206, every id from 10001227 to 10001306 has exactly one
                    // case in exactly one block.
                    case 100205:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001287:
                                        linkInfo.Title = "Left Upper Neck";
                                        break;
                                    case 10001288:
                                        linkInfo.Title = "Left Beneath Jaw";
                                        break;
                                    case 10001289:
                                        linkInfo.Title = "Left Near jaw joint";
                                        break;
                                    case 10001290:
                                        linkInfo.Title = "Left Thyroid Cartilage";
                                        break;
                                    case 10001291:
                                        linkInfo.Title = "Left Cricoid Cartilage";
                                        break;
                                    case 10001292:
                                        linkInfo.Title = "Left Hyoid bone";
                                        break;
                                    case 10001293:
                                        linkInfo.Title = "Left Submental Region";
                                        break;
                                    case 10001294:
                                        linkInfo.Title = "Left Ear Bumb";
                                        break;
                                    case 10001295:
                                        linkInfo.Title = "Left Tragus";
                                        break;
                                    case 10001296:

                                        linkInfo.Title = "Left Lower Jaw";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100206 renames 10001297 to 10001306. Several titles repeat ones
                    // given elsewhere: "Left Zygomatic" for 10001300 matches 10001199, "Left
                    // Mouth" for 10001301 matches 10001200, and "Left Temple" for 10001302 matches
                    // 10001197.
                    case 100206:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001297:
                                        linkInfo.Title = "Left Ear Cavity";
                                        break;
                                    case 10001298:
                                        linkInfo.Title = "On the Left orbit";
                                        break;
                                    case 10001299:
                                        linkInfo.Title = "Left Above Jaw";
                                        break;
                                    case 10001300:
                                        linkInfo.Title = "Left Zygomatic";
                                        break;
                                    case 10001301:
                                        linkInfo.Title = "Left Mouth";
                                        break;
                                    case 10001302:
                                        linkInfo.Title = "Left Temple";
                                        break;
                                    case 10001303:
                                        linkInfo.Title = "Left Upper Jaw";
                                        break;
                                    case 10001304:
                                        linkInfo.Title = "Left Back of head";
                                        break;
                                    case 10001305:
                                        linkInfo.Title = "Left Above the Ears";
                                        break;
                                    case 10001306:

                                        linkInfo.Title = "Left Below the Ears";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 259 is the only block among the later ones that receives "Both
                    // facial" rather than "Right facial". Its ids, 999292 to 999301, are six
                    // digits long like package 255's. Several of its strings equal ones elsewhere,
                    // for instance "Right Cheeks cheek" for both 999297 and 10001255.
                    case 259:
                        package.Title = "Both facial";
                        package.TanslationTitle = "Both facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 999292 becomes "On the Left orbit of cheek Skull" and
                                    // 999293 becomes "On the Right orbit of cheek Skull". Only the
                                    // side word differs between them.
                                    case 999292:
                                        linkInfo.Title = "On the Left orbit of cheek Skull";
                                        break;
                                    case 999293:
                                        linkInfo.Title = "On the Right orbit of cheek Skull";
                                        break;
                                    case 999294:
                                        linkInfo.Title = "Right Neck cheek";
                                        break;
                                    case 999295:
                                        linkInfo.Title = "Right Near side of Jaw cheek";
                                        break;
                                    case 999296:
                                        linkInfo.Title = "Right Ear cheek";
                                        break;
                                    case 999297:
                                        linkInfo.Title = "Right Cheeks cheek";
                                        break;
                                    case 999298:
                                        linkInfo.Title = "Right Far side of Jaw cheek";
                                        break;
                                    case 999299:
                                        linkInfo.Title = "Near Jaw Joint cheek";
                                        break;
                                    case 999300:
                                        linkInfo.Title = "Left Temple cheek";
                                        break;
                                    case 999301:

                                        linkInfo.Title = "Far Jaw Joint cheek";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100207 renames 10001307 to 10001316. Each title is package 100200's
                    // title at the same offset with " cheek" appended: 10001237 "Right Back of
                    // head" corresponds to 10001307 "Right Back of head cheek", and 10001241
                    // "Trachea" to 10001311 "Trachea cheek".
                    case 100207:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001307:
                                        linkInfo.Title = "Right Back of head cheek";
                                        break;
                                    case 10001308:
                                        linkInfo.Title = "Right Beneath Jaw cheek";
                                        break;
                                    case 10001309:
                                        linkInfo.Title = "Under Chin cheek";
                                        break;
                                    case 10001310:
                                        linkInfo.Title = "Right Thyroid Cartilage cheek";
                                        break;
                                    case 10001311:
                                        linkInfo.Title = "Trachea cheek";
                                        break;
                                    case 10001312:
                                        linkInfo.Title = "Right Sternocleidomastoid cheek";
                                        break;
                                    case 10001313:
                                        linkInfo.Title = "Clavicle cheek";
                                        break;
                                    case 10001314:
                                        linkInfo.Title = "Right Ear Bumb cheek";
                                        break;
                                    case 10001315:
                                        linkInfo.Title = "Right Tragus cheek";
                                        break;
                                    case 10001316:

                                        linkInfo.Title = "Right Lower Jaw cheek";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100208 renames 10001317 to 10001326. Most strings add " cheek Side"
                    // or " cheek" to a right-side name. Its last id, 10001326, ends up with the
                    // same title as 10001256 and 999298.
                    case 100208:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001317:
                                        linkInfo.Title = "Right Ear Cavity cheek";
                                        break;
                                    case 10001318:
                                        linkInfo.Title = "Right Temple cheek Side";
                                        break;
                                    case 10001319:
                                        linkInfo.Title = "Right Zygomatic cheek Side";
                                        break;
                                    case 10001320:
                                        linkInfo.Title = "Right Mouth cheek Side";
                                        break;
                                    case 10001321:
                                        linkInfo.Title = "Right Masseter cheek Side";
                                        break;
                                    case 10001322:
                                        linkInfo.Title = "Right Upper Neck cheek";
                                        break;
                                    case 10001323:
                                        linkInfo.Title = "Right Jaw cheek Side";
                                        break;
                                    case 10001324:
                                        linkInfo.Title = "Right Lower Neck cheek";
                                        break;
                                    case 10001325:
                                        linkInfo.Title = "Right Cheeks cheek Side";
                                        break;
                                    case 10001326:

                                        linkInfo.Title = "Right Far side of Jaw cheek";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100190 has only four word cases, 10001124 to 10001127, which are the
                    // lowest eight-digit ids handled in this method. Its first title, "Targeted
                    // Right facial", contains two spaces in a row. Strings are stored exactly as
                    // written, so code that searches titles must match that spacing.
                    case 100190:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10001124 becomes "Targeted  Right facial". 10001167
                                    // in package 100288 becomes " Targeted  Right facial", which
                                    // differs from it only by a leading space, so the two are
                                    // unequal under ordinary string comparison.
                                    case 10001124:
                                        linkInfo.Title = "Targeted  Right facial";
                                        break;
                                    case 10001125:
                                        linkInfo.Title = "Targeted Left facial";
                                        break;
                                    case 10001126:

                                        linkInfo.Title = "Targeted Both facial";
                                        break;
                                    case 10001127:

                                        linkInfo.Title = "Targeted Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100281 renames 10001128 to 10001131. Ids 10001128 and 10001131 both
                    // receive "Back of head  Right facial", so those two words end with the same
                    // title and differ only by Id.
                    case 100281:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // 10001128 and 10001131 share this exact string, so a lookup
                                    // by title returns either word.
                                    case 10001128:
                                        linkInfo.Title = "Back of head  Right facial";
                                        break;
                                    case 10001129:
                                        linkInfo.Title = "Back of head  Left facial";
                                        break;
                                    case 10001130:
                                        linkInfo.Title = "Back of head  Both facial";
                                        break;
                                    case 10001131:

                                        linkInfo.Title = "Back of head  Right facial";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100282 renames 10001132 to 10001135. These titles begin with a
                    // space, as do those in most later blocks. No trimming is done, so the stored
                    // Title for 10001132 is " Above Ears Right facial" with the leading space
                    // included.
                    case 100282:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001132:
                                        linkInfo.Title = " Above Ears Right facial";
                                        break;
                                    case 10001133:
                                        linkInfo.Title = " Above Ears Left facial";
                                        break;
                                    case 10001134:
                                        linkInfo.Title = " Above Ears Both facial";
                                        break;
                                    case 10001135:

                                        linkInfo.Title = " Above Ears Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100191 renames 10001136 to 10001139 in the order right, left, both
                    // and then "Follow here". For example, the fourth id, 10001139, becomes "
                    // Beneath the Jaw  Follow here".
                    case 100191:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001136:
                                        linkInfo.Title = " Beneath the Jaw  Right facial";
                                        break;
                                    case 10001137:
                                        linkInfo.Title = " Beneath the Jaw  Left facial";
                                        break;
                                    case 10001138:
                                        linkInfo.Title = " Beneath the Jaw  Both facial";
                                        break;
                                    case 10001139:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100283 handles 10001140, 10001141 and 10001142, then 10001677 for
                    // its fourth case rather than 10001143, which package 100192 handles. The
                    // "Follow here" title for this package is therefore set only on a word with Id
                    // 10001677; a word 10001143 in this package keeps its title.
                    case 100283:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001140:
                                        linkInfo.Title = " Above the nose  Right facial";
                                        break;
                                    case 10001141:
                                        linkInfo.Title = " Above the nose  Left facial";
                                        break;
                                    case 10001142:
                                        linkInfo.Title = " Above the nose  Both facial";
                                        break;
                                    // 10001677 is the only id between 10001507 and 10001757 that
                                    // any case here handles. It matches only when it sits inside
                                    // package 100283's Words.
                                    case 10001677:

                                        linkInfo.Title = " Above the nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100192 renames 10001143 to 10001146, starting right where 100283's
                    // consecutive ids stop. The blocks from 100190 through 100288 therefore cover
                    // 10001124 to 10001170 with no gap.
                    case 100192:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001143:
                                        linkInfo.Title = " Under the nose  Right facial";
                                        break;
                                    case 10001144:
                                        linkInfo.Title = " Under the nose  Left facial";
                                        break;
                                    case 10001145:
                                        linkInfo.Title = " Under the nose  Both facial";
                                        break;
                                    case 10001146:

                                        linkInfo.Title = " Under the nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100284 renames 10001147 to 10001150. Each title has a leading space
                    // and two spaces after "Nose", for example " On Nose  Both facial" for
                    // 10001149.
                    case 100284:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001147:
                                        linkInfo.Title = " On Nose  Right facial";
                                        break;
                                    case 10001148:
                                        linkInfo.Title = " On Nose  Left facial";
                                        break;
                                    case 10001149:
                                        linkInfo.Title = " On Nose  Both facial";
                                        break;
                                    case 10001150:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100285 renames 10001151 to 10001154 to bare side names with a
                    // leading space: " Right facial", " Left facial", " Both facial" and " Follow
                    // here". The first equals the package's own new title except for that space,
                    // so the two strings are not equal under ordinary comparison.
                    case 100285:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10001151 becomes " Right facial", six characters
                                    // short of the longer prefixed forms such as " On Nose  Right
                                    // facial" that other blocks use.
                                    case 10001151:
                                        linkInfo.Title = " Right facial";
                                        break;
                                    case 10001152:
                                        linkInfo.Title = " Left facial";
                                        break;
                                    case 10001153:
                                        linkInfo.Title = " Both facial";
                                        break;
                                    case 10001154:

                                        linkInfo.Title = " Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100286 renames 10001155 to 10001158 using the " Upper the lip"
                    // prefix. Package 100345 repeats these four strings for 10002154 to 10002157.
                    case 100286:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001155:
                                        linkInfo.Title = " Upper the lip  Right facial";
                                        break;
                                    case 10001156:
                                        linkInfo.Title = " Upper the lip  Left facial";
                                        break;
                                    case 10001157:
                                        linkInfo.Title = " Upper the lip  Both facial";
                                        break;
                                    case 10001158:

                                        linkInfo.Title = " Upper the lip  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100193 renames 10001159 to 10001162 using the " Under the lip"
                    // prefix. Package 100346 assigns the same four strings to its first four ids.
                    case 100193:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001159:
                                        linkInfo.Title = " Under the lip  Right facial";
                                        break;
                                    case 10001160:
                                        linkInfo.Title = " Under the lip  Left facial";
                                        break;
                                    case 10001161:
                                        linkInfo.Title = " Under the lip  Both facial";
                                        break;
                                    case 10001162:

                                        linkInfo.Title = " Under the lip  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100287 renames 10001163 to 10001166. Its four strings are identical
                    // to those package 100298 gives 10001758 to 10001761, so words in the two
                    // packages end with matching titles but different ids.
                    case 100287:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001163:
                                        linkInfo.Title = " On Mouth  Right facial";
                                        break;
                                    case 10001164:
                                        linkInfo.Title = " On Mouth  Left facial";
                                        break;
                                    case 10001165:
                                        linkInfo.Title = " On Mouth  Both facial";
                                        break;
                                    case 10001166:

                                        linkInfo.Title = " On Mouth  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100288 renames 10001167 to 10001170. Package 100194 continues the id
                    // sequence at 10001171, so the four-id blocks and the arm and facial blocks
                    // after them cover 10001124 through 10001206 continuously.
                    case 100288:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001167:
                                        linkInfo.Title = " Targeted  Right facial";
                                        break;
                                    case 10001168:
                                        linkInfo.Title = " Targeted  Left facial";
                                        break;
                                    case 10001169:
                                        linkInfo.Title = " Targeted  Both facial";
                                        break;
                                    case 10001170:

                                        linkInfo.Title = " Targeted  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100338 has five word cases, 10002119 to 10002123. It opens a run of
                    // nine five-id packages, 100338 to 100346, that together cover 10002119 to
                    // 10002163; 10002163 is the highest id handled in this method.
                    case 100338:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002119:
                                        linkInfo.Title = " Back of head  Right facial";
                                        break;
                                    case 10002120:
                                        linkInfo.Title = " Back of head  Left facial";
                                        break;
                                    case 10002121:
                                        linkInfo.Title = " Back of head  Both facial";
                                        break;
                                    // 10002122 and 10002123 both receive " Back of head  Follow
                                    // here", so after the update these two words differ only by
                                    // Id.
                                    case 10002122:

                                        linkInfo.Title = " Back of head  Follow here";
                                        break;
                                    case 10002123:

                                        linkInfo.Title = " Back of head  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100339 renames 10002124 to 10002128. As in 100338, the fourth and
                    // fifth ids get the same string, " Above Ears  Follow here".
                    case 100339:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002124:
                                        linkInfo.Title = " Above Ears  Right facial";
                                        break;
                                    case 10002125:
                                        linkInfo.Title = " Above Ears  Left facial";
                                        break;
                                    case 10002126:
                                        linkInfo.Title = " Above Ears  Both facial";
                                        break;
                                    case 10002127:

                                        linkInfo.Title = " Above Ears  Follow here";
                                        break;
                                    case 10002128:

                                        linkInfo.Title = " Above Ears  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100340 renames 10002129 to 10002133. Its first four strings are the
                    // same ones package 100191 gives 10001136 to 10001139, and the fifth id shares
                    // the fourth's title.
                    case 100340:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002129:
                                        linkInfo.Title = " Beneath the Jaw  Right facial";
                                        break;
                                    case 10002130:
                                        linkInfo.Title = " Beneath the Jaw  Left facial";
                                        break;
                                    case 10002131:
                                        linkInfo.Title = " Beneath the Jaw  Both facial";
                                        break;
                                    case 10002132:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10002133:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100341 renames 10002134 to 10002138. Its first four titles are
                    // identical to those of package 100283, and 10002138 repeats " Above the nose
                    // Follow here".
                    case 100341:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002134:
                                        linkInfo.Title = " Above the nose  Right facial";
                                        break;
                                    case 10002135:
                                        linkInfo.Title = " Above the nose  Left facial";
                                        break;
                                    case 10002136:
                                        linkInfo.Title = " Above the nose  Both facial";
                                        break;
                                    case 10002137:

                                        linkInfo.Title = " Above the nose  Follow here";
                                        break;
                                    case 10002138:

                                        linkInfo.Title = " Above the nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100342 renames 10002139 to 10002143. Trace: a word 10002141 becomes
                    // " Under the nose  Both facial", while 10002142 and 10002143 both become "
                    // Under the nose  Follow here".
                    case 100342:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002139:
                                        linkInfo.Title = " Under the nose  Right facial";
                                        break;
                                    case 10002140:
                                        linkInfo.Title = " Under the nose  Left facial";
                                        break;
                                    case 10002141:
                                        linkInfo.Title = " Under the nose  Both facial";
                                        break;
                                    case 10002142:

                                        linkInfo.Title = " Under the nose  Follow here";
                                        break;
                                    case 10002143:

                                        linkInfo.Title = " Under the nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100343 renames 10002144 to 10002148 using the " On Nose" strings.
                    // The first four match, character for character, the ones package 100284
                    // assigns.
                    case 100343:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002144:
                                        linkInfo.Title = " On Nose  Right facial";
                                        break;
                                    case 10002145:
                                        linkInfo.Title = " On Nose  Left facial";
                                        break;
                                    case 10002146:
                                        linkInfo.Title = " On Nose  Both facial";
                                        break;
                                    case 10002147:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10002148:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100344 renames 10002149 to 10002153 to the bare side names with a
                    // leading space, as package 100285 does. It adds a second " Follow here" for
                    // 10002153.
                    case 100344:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002149:
                                        linkInfo.Title = " Right facial";
                                        break;
                                    case 10002150:
                                        linkInfo.Title = " Left facial";
                                        break;
                                    case 10002151:
                                        linkInfo.Title = " Both facial";
                                        break;
                                    case 10002152:

                                        linkInfo.Title = " Follow here";
                                        break;
                                    case 10002153:

                                        linkInfo.Title = " Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100345 renames 10002154 to 10002158 with the " Upper the lip"
                    // strings. The fourth and fifth ids share one title.
                    case 100345:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002154:
                                        linkInfo.Title = " Upper the lip  Right facial";
                                        break;
                                    case 10002155:
                                        linkInfo.Title = " Upper the lip  Left facial";
                                        break;
                                    case 10002156:
                                        linkInfo.Title = " Upper the lip  Both facial";
                                        break;
                                    case 10002157:

                                        linkInfo.Title = " Upper the lip  Follow here";
                                        break;
                                    case 10002158:

                                        linkInfo.Title = " Upper the lip  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100346 renames 10002159 to 10002163, the last ids of the
                    // nine-package run. Its first four strings match package 100193's, and
                    // 10002163 repeats the fourth.
                    case 100346:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002159:
                                        linkInfo.Title = " Under the lip  Right facial";
                                        break;
                                    case 10002160:
                                        linkInfo.Title = " Under the lip  Left facial";
                                        break;
                                    case 10002161:
                                        linkInfo.Title = " Under the lip  Both facial";
                                        break;
                                    case 10002162:

                                        linkInfo.Title = " Under the lip  Follow here";
                                        break;
                                    case 10002163:

                                        linkInfo.Title = " Under the lip  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100298 has ten cases, 10001758 to 10001767: four " On Mouth" titles,
                    // then six side-of-head and forehead titles. 10001758 is the first id handled
                    // after the span 10001678 to 10001757, which no case in this method covers.
                    case 100298:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001758:
                                        linkInfo.Title = " On Mouth  Right facial";
                                        break;
                                    case 10001759:
                                        linkInfo.Title = " On Mouth  Left facial";
                                        break;
                                    case 10001760:
                                        linkInfo.Title = " On Mouth  Both facial";
                                        break;
                                    case 10001761:

                                        linkInfo.Title = " On Mouth  Follow here";
                                        break;
                                    // From 10001762 on, the titles in this block drop the facial
                                    // suffix. For example, 10001765 becomes " Right Forehead",
                                    // which also appears as the title for 10001799 in package
                                    // 100302.
                                    case 10001762:

                                        linkInfo.Title = " Right Side of Head";
                                        break;
                                    case 10001763:

                                        linkInfo.Title = " Left Side of Head";
                                        break;
                                    case 10001764:

                                        linkInfo.Title = " Both Side of Head";
                                        break;
                                    case 10001765:

                                        linkInfo.Title = " Right Forehead";
                                        break;
                                    case 10001766:

                                        linkInfo.Title = " Left Forehead";
                                        break;
                                    case 10001767:

                                        linkInfo.Title = " Both Forehead";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100299 renames 10001768 to 10001777. All seven ids from 10001771
                    // through 10001777 receive " Back of Head  Follow here", so those words cannot
                    // be told apart by title.
                    case 100299:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001768:
                                        linkInfo.Title = " Back of Head  Right facial";
                                        break;
                                    case 10001769:
                                        linkInfo.Title = " Back of Head  Left facial";
                                        break;
                                    case 10001770:
                                        linkInfo.Title = " Back of Head  Both facial";
                                        break;
                                    // 10001771 is the first of the seven ids in this block that
                                    // share one string.
                                    case 10001771:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;
                                    case 10001772:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;
                                    case 10001773:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;
                                    case 10001774:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;
                                    case 10001775:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;
                                    case 10001776:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;
                                    case 10001777:

                                        linkInfo.Title = " Back of Head  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100300 renames 10001778 to 10001787. As in 100299, the last seven
                    // ids, 10001781 to 10001787, share one string: " Beneath the Jaw  Follow
                    // here".
                    case 100300:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001778:
                                        linkInfo.Title = " Beneath the Jaw  Right facial";
                                        break;
                                    case 10001779:
                                        linkInfo.Title = " Beneath the Jaw  Left facial";
                                        break;
                                    case 10001780:
                                        linkInfo.Title = " Beneath the Jaw  Both facial";
                                        break;
                                    case 10001781:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10001782:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10001783:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10001784:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10001785:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10001786:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;
                                    case 10001787:

                                        linkInfo.Title = " Beneath the Jaw  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100301 renames 10001788 to 10001797, and 10001791 to 10001797 all
                    // become " Above the Nose  Follow here". The capital N makes these strings
                    // differ, under ordinal comparison, from the " Above the nose" titles in
                    // packages 100283 and 100341.
                    case 100301:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001788:
                                        linkInfo.Title = " Above the Nose  Right facial";
                                        break;
                                    case 10001789:
                                        linkInfo.Title = " Above the Nose  Left facial";
                                        break;
                                    case 10001790:
                                        linkInfo.Title = " Above the Nose  Both facial";
                                        break;
                                    case 10001791:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;
                                    case 10001792:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;
                                    case 10001793:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;
                                    case 10001794:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;
                                    case 10001795:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;
                                    case 10001796:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;
                                    case 10001797:

                                        linkInfo.Title = " Above the Nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100304 renames 10001818 to 10001827. Ids 10001821 to 10001827 all
                    // get " Under the Nose  Follow here". This case comes before 100303 in the
                    // switch even though its ids are higher; the order of case labels has no
                    // effect.
                    case 100304:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001818:
                                        linkInfo.Title = " Under the Nose  Right facial";
                                        break;
                                    case 10001819:
                                        linkInfo.Title = " Under the Nose  Left facial";
                                        break;
                                    case 10001820:
                                        linkInfo.Title = " Under the Nose  Both facial";
                                        break;
                                    case 10001821:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;
                                    case 10001822:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;
                                    case 10001823:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;
                                    case 10001824:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;
                                    case 10001825:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;
                                    case 10001826:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;
                                    case 10001827:

                                        linkInfo.Title = " Under the Nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100303 renames 10001808 to 10001817, and seven of these, 10001811 to
                    // 10001817, become " On Nose  Follow here". The range lies between 100302's,
                    // which ends at 10001807, and 100304's, which starts at 10001818.
                    case 100303:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001808:
                                        linkInfo.Title = " On Nose  Right facial";
                                        break;
                                    case 10001809:
                                        linkInfo.Title = " On Nose  Left facial";
                                        break;
                                    case 10001810:
                                        linkInfo.Title = " On Nose  Both facial";
                                        break;
                                    case 10001811:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10001812:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10001813:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10001814:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10001815:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10001816:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;
                                    case 10001817:

                                        linkInfo.Title = " On Nose  Follow here";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100329 renames 10002013 to 10002022. Over 10002013 to 10002021 the
                    // titles cycle " Right arm", " Left arm", " Both arm" three times, and
                    // 10002022 gets " Both arm" again, so four ids share that string.
                    case 100329:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002013:
                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10002014:
                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10002015:
                                        linkInfo.Title = " Both arm";
                                        break;
                                    case 10002016:

                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10002017:

                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10002018:

                                        linkInfo.Title = " Both arm";
                                        break;
                               
                                    case 10002019:

                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10002020:

                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10002021:

                                        linkInfo.Title = " Both arm";
                                        break;
                                    // 10002022 is the fourth id in this block set to " Both arm",
                                    // after 10002015, 10002018 and 10002021.
                                    case 10002022:

                                        linkInfo.Title = " Both arm";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100330 renames 10002023 to 10002032. It starts with three " Arm
                    // Outer Thigh" titles, then runs the right, left, both cycle twice and adds a
                    // further " Both arm" for 10002032.
                    case 100330:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002023:
                                        linkInfo.Title = " Right Arm Outer Thigh";
                                        break;
                                    case 10002024:
                                        linkInfo.Title = " Left Arm Outer Thigh";
                                        break;
                                    case 10002025:
                                        linkInfo.Title = " Both Arm Outer Thigh";
                                        break;
                                    case 10002026:

                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10002027:

                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10002028:

                                        linkInfo.Title = " Both arm";
                                        break;

                                    case 10002029:

                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10002030:

                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10002031:

                                        linkInfo.Title = " Both arm";
                                        break;
                                    case 10002032:

                                        linkInfo.Title = " Both arm";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100337 renames 10002033 to 10002042, following directly from
                    // 100330's last id, 10002032. Its case sits between 100330 and 100302 in the
                    // switch, and that placement has no effect on matching.
                    case 100337:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002033:
                                        linkInfo.Title = " Both Arm Below Hand";
                                        break;
                                    case 10002034:
                                        linkInfo.Title = " Right Hand";
                                        break;
                                    case 10002035:
                                        linkInfo.Title = " Left Hand";
                                        break;
                                    case 10002036:

                                        linkInfo.Title = " Both Hand";
                                        break;
                                    case 10002037:

                                        linkInfo.Title = " Both arm";
                                        break;
                                    case 10002038:

                                        linkInfo.Title = " Right arm";
                                        break;

                                    case 10002039:

                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10002040:

                                        linkInfo.Title = " Both arm";
                                        break;
                                    case 10002041:

                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10002042:

                                        linkInfo.Title = " Left arm";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100302 renames 10001798 to 10001807. The four ids 10001804 to
                    // 10001807 all receive " Left Elbow", so a package holding both 10001805 and
                    // 10001806 shows two words with the same title.
                    case 100302:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001798:
                                        linkInfo.Title = " Both Forehead";
                                        break;
                                    case 10001799:
                                        linkInfo.Title = " Right Forehead";
                                        break;
                                    case 10001800:
                                        linkInfo.Title = " Left Forehead";
                                        break;
                                    case 10001801:

                                        linkInfo.Title = " Both Temples";
                                        break;
                                    case 10001802:

                                        linkInfo.Title = " Back of Head";
                                        break;
                                    case 10001803:

                                        linkInfo.Title = " Right Elbow";
                                        break;

                                    case 10001804:

                                        linkInfo.Title = " Left Elbow";
                                        break;
                                    // 10001805 repeats the string set for 10001804; only the Id
                                    // separates the two words afterwards.
                                    case 10001805:

                                        linkInfo.Title = " Left Elbow";
                                        break;
                                    case 10001806:

                                        linkInfo.Title = " Left Elbow";
                                        break;
                                    case 10001807:

                                        linkInfo.Title = " Left Elbow";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100305 renames 10001828 to 10001837. Its last id, 10001837, gets "
                    // under chin", the same string package 100306 gives 10001847.
                    case 100305:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001828:
                                        linkInfo.Title = " Left Temples";
                                        break;
                                    case 10001829:
                                        linkInfo.Title = " Above the Ears";
                                        break;
                                    case 10001830:
                                        linkInfo.Title = " Below the Ears";
                                        break;
                                    case 10001831:

                                        linkInfo.Title = " Both Cheeks";
                                        break;
                                    case 10001832:

                                        linkInfo.Title = " Right Cheeks";
                                        break;
                                    case 10001833:

                                        linkInfo.Title = " Left cheeks";
                                        break;

                                    case 10001834:

                                        linkInfo.Title = " Around Eyes";
                                        break;
                                    case 10001835:

                                        linkInfo.Title = " Around Left Eye";
                                        break;
                                    case 10001836:

                                        linkInfo.Title = " Around Right Eye";
                                        break;
                                    // Trace: 10001837 becomes " under chin", in lower case. The
                                    // title is stored exactly as written.
                                    case 10001837:

                                        linkInfo.Title = " under chin";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100306 renames 10001838 to 10001847. Titles are kept exactly as
                    // written, so 10001840 becomes " Right ONE-Third" with that capitalisation and
                    // the leading space.
                    case 100306:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001838:
                                        linkInfo.Title = " On Skull Ridgeline";
                                        break;
                                    case 10001839:
                                        linkInfo.Title = " Middle of skull";
                                        break;
                                    case 10001840:
                                        linkInfo.Title = " Right ONE-Third";
                                        break;
                                    case 10001841:

                                        linkInfo.Title = " Left ONE-Third";
                                        break;
                                    case 10001842:

                                        linkInfo.Title = " Left Acipital Ridge";
                                        break;
                                    case 10001843:

                                        linkInfo.Title = " Right Acipital Ridge";
                                        break;

                                    case 10001844:

                                        linkInfo.Title = " Around of Head";
                                        break;
                                    case 10001845:

                                        linkInfo.Title = " Around right of Head";
                                        break;
                                    case 10001846:

                                        linkInfo.Title = " Around Left of Head";
                                        break;
                                    case 10001847:

                                        linkInfo.Title = " under chin";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100307 renames 10001848 to 10001857. The blocks from 100302 to
                    // 100311 each take ten ids and together span 10001798 to 10001897, although
                    // their case labels appear out of order in this switch: 100311 comes before
                    // 100309, 100310 and 100308.
                    case 100307:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001848:
                                        linkInfo.Title = " Between Eyebrows";
                                        break;
                                    case 10001849:
                                        linkInfo.Title = " Right Temple";
                                        break;
                                    case 10001850:
                                        linkInfo.Title = " Left Temple";
                                        break;
                                    case 10001851:

                                        linkInfo.Title = " Right Cheekbone";
                                        break;
                                    case 10001852:

                                        linkInfo.Title = " Cheekbone Boht";
                                        break;
                                    case 10001853:

                                        linkInfo.Title = " Left Cheekbone";
                                        break;

                                    case 10001854:

                                        linkInfo.Title = " Mandible";
                                        break;
                                    case 10001855:

                                        linkInfo.Title = " Body of mandible";
                                        break;
                                    case 10001856:

                                        linkInfo.Title = " Ramus of mandible";
                                        break;
                                    case 10001857:

                                        linkInfo.Title = " Centre of Nose";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100311 renames 10001888 to 10001897, the top of the 10001798 to
                    // 10001897 span. No case matches ids 10001898 to 10001917, so words with those
                    // ids keep their titles; package 100314 resumes at 10001918.
                    case 100311:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001888:
                                        linkInfo.Title = " upper lip";
                                        break;
                                    case 10001889:
                                        linkInfo.Title = " Left ala of nose";
                                        break;
                                    case 10001890:
                                        linkInfo.Title = " Right ala of nose";
                                        break;
                                    case 10001891:

                                        linkInfo.Title = " Both ala of nose";
                                        break;
                                    case 10001892:

                                        linkInfo.Title = " Left Zygomatic";
                                        break;
                                    case 10001893:

                                        linkInfo.Title = " Right Zygomatic";
                                        break;

                                    case 10001894:

                                        linkInfo.Title = " Left Temporal";
                                        break;
                                    case 10001895:

                                        linkInfo.Title = " Right Temporal";
                                        break;
                                    case 10001896:

                                        linkInfo.Title = " Both Temporal";
                                        break;
                                    case 10001897:

                                        linkInfo.Title = " Head";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100309 renames 10001868 to 10001877. Trace: a word 10001873 here
                    // becomes " Right of the Face", while 10001874 becomes " Left of the Face".
                    case 100309:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001868:
                                        linkInfo.Title = " Between Brow and Eye";
                                        break;
                                    case 10001869:
                                        linkInfo.Title = " Right of the Nose";
                                        break;
                                    case 10001870:
                                        linkInfo.Title = " Left of the Nose";
                                        break;
                                    case 10001871:

                                        linkInfo.Title = " Right Side of Desk";
                                        break;
                                    case 10001872:

                                        linkInfo.Title = " Left Side of Desk";
                                        break;
                                    case 10001873:

                                        linkInfo.Title = " Right of the Face";
                                        break;

                                    case 10001874:

                                        linkInfo.Title = " Left of the Face";
                                        break;
                                    case 10001875:

                                        linkInfo.Title = " Right Side of Mouth";
                                        break;
                                    case 10001876:

                                        linkInfo.Title = " Left Side of Mouth";
                                        break;
                                    case 10001877:

                                        linkInfo.Title = " Above Ears";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100310 renames 10001878 to 10001887. Its last id, 10001887, becomes
                    // " Followheres", the same string package 100308 gives 10001867.
                    case 100310:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001878:
                                        linkInfo.Title = " Under the Ears";
                                        break;
                                    case 10001879:
                                        linkInfo.Title = " Right of the Mouth";
                                        break;
                                    case 10001880:
                                        linkInfo.Title = " Left of the Mouth";
                                        break;
                                    case 10001881:

                                        linkInfo.Title = " Right of the Upper";
                                        break;
                                    case 10001882:

                                        linkInfo.Title = " Left of the Upper";
                                        break;
                                    case 10001883:

                                        linkInfo.Title = " Right Cheek";
                                        break;

                                    case 10001884:

                                        linkInfo.Title = " Left Cheek";
                                        break;
                                    case 10001885:

                                        linkInfo.Title = " Both Cheek";
                                        break;
                                    case 10001886:

                                        linkInfo.Title = " Chins";
                                        break;
                                    case 10001887:

                                        linkInfo.Title = " Followheres";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100308 renames 10001858 to 10001867. Ids 10001860 and 10001861 both
                    // become " Both Orbitals".
                    case 100308:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001858:
                                        linkInfo.Title = " Right Orbitals";
                                        break;
                                    case 10001859:
                                        linkInfo.Title = " Left Orbitals";
                                        break;
                                    case 10001860:
                                        linkInfo.Title = " Both Orbitals";
                                        break;
                                    // 10001861 repeats 10001860's string, so these two words share
                                    // a title after the update.
                                    case 10001861:

                                        linkInfo.Title = " Both Orbitals";
                                        break;
                                    case 10001862:

                                        linkInfo.Title = " Left cheekbone";
                                        break;
                                    case 10001863:

                                        linkInfo.Title = " Right cheekbone";
                                        break;

                                    case 10001864:

                                        linkInfo.Title = " Orbital Boht";
                                        break;
                                    case 10001865:

                                        linkInfo.Title = " Left Before the Ear";
                                        break;
                                    case 10001866:

                                        linkInfo.Title = " Right Before the Ear";
                                        break;
                                    case 10001867:

                                        linkInfo.Title = " Followheres";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100326 renames 10002002 to 10002011, starting at the id right after
                    // package 100325's last, 10002001. Its first three titles, " Right Eye", "
                    // Left Eye" and " Both Eye", repeat those of 100325 and 100328.
                    case 100326:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002002:
                                        linkInfo.Title = " Right Eye";
                                        break;
                                    case 10002003:
                                        linkInfo.Title = " Left Eye";
                                        break;
                                    case 10002004:
                                        linkInfo.Title = " Both Eye";
                                        break;
                                    case 10002005:

                                        linkInfo.Title = " Right Eyebrow";
                                        break;
                                    case 10002006:

                                        linkInfo.Title = " Right temple";
                                        break;
                                    case 10002007:

                                        linkInfo.Title = " Right middle forehead";
                                        break;

                                    case 10002008:

                                        linkInfo.Title = " Right Ear";
                                        break;
                                    case 10002009:

                                        linkInfo.Title = " Right of the neck";
                                        break;
                                    case 10002010:

                                        linkInfo.Title = " Right cheek";
                                        break;
                                    case 10002011:

                                        linkInfo.Title = " Right Gum";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100331 renames 10002043 to 10002052. The first three strings have no
                    // leading space and the next seven have one. As a result " Right forearm outer
                    // thigh" (10002046 and 10002049) and "Right forearm outer thigh" (10002043)
                    // are different values.
                    case 100331:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    // Trace: 10002043 becomes "Right forearm outer thigh" with no
                                    // leading space, while 10002046, three ids later, gets the
                                    // spaced form.
                                    case 10002043:
                                        linkInfo.Title = "Right forearm outer thigh";
                                        break;
                                    case 10002044:
                                        linkInfo.Title = "Left forearm outer thigh";
                                        break;
                                    case 10002045:
                                        linkInfo.Title = "Lower both arm outer thigh";
                                        break;
                                    case 10002046:

                                        linkInfo.Title = " Right forearm outer thigh";
                                        break;
                                    case 10002047:

                                        linkInfo.Title = " Left forearm outer thigh";
                                        break;
                                    case 10002048:

                                        linkInfo.Title = " Both forearm outer thigh";
                                        break;

                                    case 10002049:

                                        linkInfo.Title = " Right forearm outer thigh";
                                        break;
                                    case 10002050:

                                        linkInfo.Title = " Left forearm outer thigh";
                                        break;
                                    case 10002051:

                                        linkInfo.Title = " Both forearm outer thigh";
                                        break;
                                    case 10002052:

                                        linkInfo.Title = " Lower both arm targeted";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100332 renames 10002053 to 10002062. " Lower both arm below hand"
                    // goes to both 10002053 and 10002062. The right, left and both " arm below
                    // hand" strings each appear twice.
                    case 100332:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002053:
                                        linkInfo.Title = " Lower both arm below hand";
                                        break;
                                    case 10002054:
                                        linkInfo.Title = " Lower right arm below hand";
                                        break;
                                    case 10002055:
                                        linkInfo.Title = " Lower left arm below hand";
                                        break;
                                    case 10002056:

                                        linkInfo.Title = " Both arm below hand";
                                        break;
                                    case 10002057:

                                        linkInfo.Title = " Right arm below hand";
                                        break;
                                    case 10002058:

                                        linkInfo.Title = " Left arm below hand";
                                        break;

                                    case 10002059:

                                        linkInfo.Title = " Both arm below hand";
                                        break;
                                    case 10002060:

                                        linkInfo.Title = " Right arm below hand";
                                        break;
                                    case 10002061:

                                        linkInfo.Title = " Left arm below hand";
                                        break;
                                    // 10002062 repeats the title of 10002053, the first id in this
                                    // block.
                                    case 10002062:

                                        linkInfo.Title = " Lower both arm below hand";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100333 renames 10002063 to 10002072. Like 100331, its first three
                    // titles are unspaced and the rest spaced. " Both arm targeted" is set on
                    // 10002068, 10002071 and 10002072.
                    case 100333:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002063:
                                        linkInfo.Title = "Right arm targeted";
                                        break;
                                    case 10002064:
                                        linkInfo.Title = "Left arm targeted";
                                        break;
                                    case 10002065:
                                        linkInfo.Title = "Both arm targeted";
                                        break;
                                    case 10002066:

                                        linkInfo.Title = " Right arm targeted";
                                        break;
                                    case 10002067:

                                        linkInfo.Title = " Left arm targeted";
                                        break;
                                    case 10002068:

                                        linkInfo.Title = " Both arm targeted";
                                        break;

                                    case 10002069:

                                        linkInfo.Title = " Right arm targeted";
                                        break;
                                    case 10002070:

                                        linkInfo.Title = " Left arm targeted";
                                        break;
                                    case 10002071:

                                        linkInfo.Title = " Both arm targeted";
                                        break;
                                    case 10002072:

                                        linkInfo.Title = " Both arm targeted";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100334 renames 10002073 to 10002082. Its first three titles have no
                    // leading space. " Back of Right arm Elbow" goes to three ids: 10002076,
                    // 10002079 and 10002082.
                    case 100334:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002073:
                                        linkInfo.Title = "Back of Right arm Elbow";
                                        break;
                                    case 10002074:
                                        linkInfo.Title = "Back of Left arm Elbow";
                                        break;
                                    case 10002075:
                                        linkInfo.Title = "Back of Both arm Elbow";
                                        break;
                                    case 10002076:

                                        linkInfo.Title = " Back of Right arm Elbow";
                                        break;
                                    case 10002077:

                                        linkInfo.Title = " Back of Left arm Elbow";
                                        break;
                                    case 10002078:

                                        linkInfo.Title = " Back of Both arm Elbow";
                                        break;

                                    case 10002079:

                                        linkInfo.Title = " Back of Right arm Elbow";
                                        break;
                                    case 10002080:

                                        linkInfo.Title = " Back of Left arm Elbow";
                                        break;
                                    case 10002081:

                                        linkInfo.Title = " Back of Both arm Elbow";
                                        break;
                                    case 10002082:

                                        linkInfo.Title = " Back of Right arm Elbow";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100335 renames 10002083 to 10002092: three unspaced "Lower ... arm
                    // up" titles, then the spaced " Above ... arm Elbow" strings. " Above Right
                    // arm Elbow" lands on 10002086, 10002089 and 10002092.
                    case 100335:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002083:
                                        linkInfo.Title = "Lower right arm up";
                                        break;
                                    case 10002084:
                                        linkInfo.Title = "Lower left arm up";
                                        break;
                                    case 10002085:
                                        linkInfo.Title = "Lower both arm up";
                                        break;
                                    case 10002086:

                                        linkInfo.Title = " Above Right arm Elbow";
                                        break;
                                    case 10002087:

                                        linkInfo.Title = " Above Left arm Elbow";
                                        break;
                                    case 10002088:

                                        linkInfo.Title = " Above Both arm Elbow";
                                        break;

                                    case 10002089:

                                        linkInfo.Title = " Above Right arm Elbow";
                                        break;
                                    case 10002090:

                                        linkInfo.Title = " Above Left arm Elbow";
                                        break;
                                    case 10002091:

                                        linkInfo.Title = " Above Both arm Elbow";
                                        break;
                                    case 10002092:

                                        linkInfo.Title = " Above Right arm Elbow";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100336 has eight cases, 10002093 to 10002100, two fewer than its
                    // neighbours. Ids from 10002101 on are handled by package 100327.
                    case 100336:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002093:
                                        linkInfo.Title = "Right Front Arm Elbow";
                                        break;
                                    case 10002094:
                                        linkInfo.Title = "Left Front Arm Elbow";
                                        break;
                                    case 10002095:
                                        linkInfo.Title = "Both Front Arm Elbow";
                                        break;
                                    case 10002096:

                                        linkInfo.Title = " Right Front Arm Elbow";
                                        break;
                                    case 10002097:

                                        linkInfo.Title = " Left Front Arm Elbow";
                                        break;
                                    case 10002098:

                                        linkInfo.Title = " Both Front Arm Elbow";
                                        break;

                                    case 10002099:

                                        linkInfo.Title = " Right Front Arm Elbow";
                                        break;
                                    case 10002100:

                                        linkInfo.Title = " Left Front Arm Elbow";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100314 renames only four ids, 10001918 to 10001921, the first
                    // handled after the unmatched span ending at 10001917. " Both arms" (10001918)
                    // and " Both arm" (10001921) differ by one letter, so they are separate
                    // titles.
                    case 100314:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001918:
                                        linkInfo.Title = " Both arms";
                                        break;
                                    case 10001919:
                                        linkInfo.Title = " Right arm";
                                        break;
                                    case 10001920:
                                        linkInfo.Title = " Left arm";
                                        break;
                                    case 10001921:

                                        linkInfo.Title = " Both arm";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100315 renames 10001922 to 10001925. The last two both become " Both
                    // arm outer thigh".
                    case 100315:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001922:
                                        linkInfo.Title = " Right arm outer thigh";
                                        break;
                                    case 10001923:
                                        linkInfo.Title = " Left arm outer thigh";
                                        break;
                                    case 10001924:
                                        linkInfo.Title = " Both arm outer thigh";
                                        break;
                                    case 10001925:

                                        linkInfo.Title = " Both arm outer thigh";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100324 renames six ids, 10001987 to 10001992, starting right after
                    // package 100323's last id, 10001986.
                    case 100324:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001987:
                                        linkInfo.Title = " Both Eyebrow";
                                        break;
                                    case 10001988:
                                        linkInfo.Title = " Right Eyebrow";
                                        break;
                                    case 10001989:
                                        linkInfo.Title = " Left Eyebrow";
                                        break;
                                    case 10001990:

                                        linkInfo.Title = " Both Forehead";
                                        break;
                                    case 10001991:

                                        linkInfo.Title = " Left middle forehead";
                                        break;
                                    case 10001992:

                                        linkInfo.Title = " Right middle forehead";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100325 renames nine ids, 10001993 to 10002001. Trace: 10001998
                    // becomes " Both of the Nose" and 10002001 becomes " Both of the Eye".
                    case 100325:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001993:
                                        linkInfo.Title = " Right Eye";
                                        break;
                                    case 10001994:
                                        linkInfo.Title = " Left Eye";
                                        break;
                                    case 10001995:
                                        linkInfo.Title = " Both Eye";
                                        break;
                                    case 10001996:

                                        linkInfo.Title = " Right of the Nose";
                                        break;
                                    case 10001997:

                                        linkInfo.Title = " Left of the Nose";
                                        break;
                                    case 10001998:

                                        linkInfo.Title = " Both of the Nose";
                                        break;
                                    case 10001999:

                                        linkInfo.Title = " Right of the Eye";
                                        break;
                                    case 10002000:

                                        linkInfo.Title = " Left of the Eye";
                                        break;
                                    case 10002001:

                                        linkInfo.Title = " Both of the Eye";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100316 renames 10001926 to 10001930 and also 10002012, which sits
                    // between package 100326's 10002011 and package 100329's 10002013. Both
                    // 10001930 and 10002012 become " Left Side of Mouth".
                    case 100316:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001926:
                                        linkInfo.Title = " Right of the Mouth";
                                        break;
                                    case 10001927:
                                        linkInfo.Title = " Left of the Mouth";
                                        break;
                                    case 10001928:
                                        linkInfo.Title = " Both of the Mouth";
                                        break;
                                    case 10001929:

                                        linkInfo.Title = " Right Side of Mouth";
                                        break;
                                    case 10001930:

                                        linkInfo.Title = " Left Side of Mouth";
                                        break;
                                    // 10002012 is matched only inside package 100316. The same id
                                    // in package 100326 or 100329 finds no case and keeps its
                                    // title.
                                    case 10002012:

                                        linkInfo.Title = " Left Side of Mouth";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100327 renames nine ids, 10002101 to 10002109, continuing from
                    // package 100336's 10002100. 10002108 and 10002109 both become " Chin".
                    case 100327:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002101:
                                        linkInfo.Title = " Mantles";
                                        break;
                                    case 10002102:
                                        linkInfo.Title = " Cheeks";
                                        break;
                                    case 10002103:
                                        linkInfo.Title = " Temples";
                                        break;
                                    case 10002104:

                                        linkInfo.Title = " Eyebrows";
                                        break;
                                    case 10002105:

                                        linkInfo.Title = " Lips";
                                        break;
                                    case 10002106:

                                        linkInfo.Title = " Right of the Mouth";
                                        break;

                                    case 10002107:

                                        linkInfo.Title = " Left of the Mouth";
                                        break;
                                    case 10002108:

                                        linkInfo.Title = " Chin";
                                        break;
                                    case 10002109:

                                        linkInfo.Title = " Chin";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100328 renames 10002110 to 10002118, and the last three all receive
                    // " Right Eyebrow". Package 100338 picks up at 10002119, so 100327, 100328 and
                    // the 100338 run form one unbroken sequence from 10002101 to 10002163.
                    case 100328:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10002110:
                                        linkInfo.Title = " Right Eye";
                                        break;
                                    case 10002111:
                                        linkInfo.Title = " Left Eye";
                                        break;
                                    case 10002112:
                                        linkInfo.Title = " Both Eye";
                                        break;
                                    case 10002113:

                                        linkInfo.Title = " Right of Desk";
                                        break;
                                    case 10002114:

                                        linkInfo.Title = " Left of Desk";
                                        break;
                                    case 10002115:

                                        linkInfo.Title = " Desk";
                                        break;

                                    case 10002116:

                                        linkInfo.Title = " Right Eyebrow";
                                        break;
                                    // 10002117 and 10002118 repeat the string given to 10002116.
                                    case 10002117:

                                        linkInfo.Title = " Right Eyebrow";
                                        break;
                                    case 10002118:

                                        linkInfo.Title = " Right Eyebrow";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100317 renames eight ids, 10001931 to 10001938. It is the first of
                    // seven eight-id blocks, 100317 to 100323, that cover 10001931 to 10001986 in
                    // order. 10001935 and 10001936 both become " Right of the Mouth refer to".
                    case 100317:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001931:
                                        linkInfo.Title = " Both of the Ear refer to";
                                        break;
                                    case 10001932:
                                        linkInfo.Title = " Right of the Ear refer to";
                                        break;
                                    case 10001933:
                                        linkInfo.Title = " Left of the Ear refer to";
                                        break;
                                    case 10001934:

                                        linkInfo.Title = " Both of the Mouth refer to";
                                        break;
                                    case 10001935:

                                        linkInfo.Title = " Right of the Mouth refer to";
                                        break;
                                    // 10001936 repeats the string set for 10001935.
                                    case 10001936:

                                        linkInfo.Title = " Right of the Mouth refer to";
                                        break;

                                    case 10001937:

                                        linkInfo.Title = " Both of the under the Eye refer to";
                                        break;
                                    case 10001938:

                                        linkInfo.Title = " Right of the under the Eye refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100318 renames 10001939 to 10001946. Its last case, 10001946, sets "
                    // Both of the Eyebrow refer to", and the left eyebrow entry, 10001947, follows
                    // in package 100319. Related titles can therefore span two packages.
                    case 100318:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001939:
                                        linkInfo.Title = " Left of the Eye under refer to";
                                        break;
                                    case 10001940:
                                        linkInfo.Title = " Both of the Upper the Lip refer to";
                                        break;
                                    case 10001941:
                                        linkInfo.Title = " Right of the Upper the Lip refer to";
                                        break;
                                    case 10001942:

                                        linkInfo.Title = " Left of the Upper the Lip refer to";
                                        break;
                                    case 10001943:

                                        linkInfo.Title = " Both of the Nose refer to";
                                        break;
                                    case 10001944:

                                        linkInfo.Title = " Right of the Nose refer to";
                                        break;

                                    case 10001945:

                                        linkInfo.Title = " Left of the Nose refer to";
                                        break;
                                    case 10001946:
                                        linkInfo.Title = " Both of the Eyebrow refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100319 renames 10001947 to 10001954. 10001951 gets " Both of the
                    // Mouth refer to", the same string 10001934 receives in package 100317.
                    case 100319:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001947:
                                        linkInfo.Title = " Left of the Eyebrow refer to";
                                        break;
                                    case 10001948:
                                        linkInfo.Title = " Both of the Cheeks refer to";
                                        break;
                                    case 10001949:
                                        linkInfo.Title = " Right of the Cheek refer to";
                                        break;
                                    case 10001950:

                                        linkInfo.Title = " Left of the Cheek refer to";
                                        break;
                                    case 10001951:

                                        linkInfo.Title = " Both of the Mouth refer to";
                                        break;
                                    case 10001952:

                                        linkInfo.Title = " Right Side of Mouth refer to";
                                        break;

                                    case 10001953:

                                        linkInfo.Title = " Left Side of Mouth refer to";
                                        break;
                                    case 10001954:
                                        linkInfo.Title = " Right of the Ear refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100320 renames 10001955 to 10001962. Trace: 10001959 becomes " Alar
                    // refer to" and 10001962 becomes " Nose refer to".
                    case 100320:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001955:
                                        linkInfo.Title = " Left of the Ear refer to";
                                        break;
                                    case 10001956:
                                        linkInfo.Title = " Right Mouth Jaw refer to";
                                        break;
                                    case 10001957:
                                        linkInfo.Title = " Left Mouth Jaw refer to";
                                        break;
                                    case 10001958:

                                        linkInfo.Title = " Chin refer to";
                                        break;
                                    case 10001959:

                                        linkInfo.Title = " Alar refer to";
                                        break;
                                    case 10001960:

                                        linkInfo.Title = " Facial Right Jaw refer to";
                                        break;

                                    case 10001961:

                                        linkInfo.Title = " Facial Left Jaw refer to";
                                        break;
                                    case 10001962:
                                        linkInfo.Title = " Nose refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100321 renames 10001963 to 10001970. Trace: 10001965 becomes " Both
                    // Nasolabial Folds refer to", and 10001970 becomes " Orbital refer to".
                    case 100321:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001963:
                                        linkInfo.Title = " Right Nasolabial Folds refer to";
                                        break;
                                    case 10001964:
                                        linkInfo.Title = " Left Nasolabial Folds refer to";
                                        break;
                                    case 10001965:
                                        linkInfo.Title = " Both Nasolabial Folds refer to";
                                        break;
                                    case 10001966:

                                        linkInfo.Title = " Right Jaw refer to";
                                        break;
                                    case 10001967:

                                        linkInfo.Title = " Left Jaw refer to";
                                        break;
                                    case 10001968:

                                        linkInfo.Title = " Right Upper the Lip refer to";
                                        break;

                                    case 10001969:

                                        linkInfo.Title = " Left Upper the Lip refer to";
                                        break;
                                    case 10001970:
                                        linkInfo.Title = " Orbital refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100322 renames 10001971 to 10001978. 10001973 gets " Right Side of
                    // Mouth refer to", the string 10001952 receives in package 100319, and
                    // 10001974 repeats 10001953's left counterpart.
                    case 100322:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001971:
                                        linkInfo.Title = " Right of the Side Chick refer to";
                                        break;
                                    case 10001972:
                                        linkInfo.Title = " Left of the Side Chick refer to";
                                        break;
                                    case 10001973:
                                        linkInfo.Title = " Right Side of Mouth refer to";
                                        break;
                                    case 10001974:

                                        linkInfo.Title = " Left Side of Mouth refer to";
                                        break;
                                    case 10001975:

                                        linkInfo.Title = " Right Outer Mouth refer to";
                                        break;
                                    case 10001976:

                                        linkInfo.Title = " Left Outer Mouth refer to";
                                        break;

                                    case 10001977:

                                        linkInfo.Title = " After Ear refer to";
                                        break;
                                    case 10001978:
                                        linkInfo.Title = " Both Eye refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Package 100323 renames 10001979 to 10001986, the last of the seven "refer
                    // to" blocks. Six of its titles end in " Refer to" with a capital R, while the
                    // first and last use lower case, so a case-sensitive test on that suffix
                    // separates them.
                    case 100323:
                        package.Title = "Right facial";
                        package.TanslationTitle = "Right facial";
                        if (package.Words != null)
                        {
                            foreach (var linkInfo in package.Words)
                            {
                                switch (linkInfo.Id)
                                {
                                    case 10001979:
                                        linkInfo.Title = " Above Eye refer to";
                                        break;
                                    // Trace: 10001980 becomes " Below Eye Refer to" with a capital
                                    // R, while 10001979 just above it ends in lower-case " refer
                                    // to".
                                    case 10001980:
                                        linkInfo.Title = " Below Eye Refer to";
                                        break;
                                    case 10001981:
                                        linkInfo.Title = " Right Side Of Chin Refer to";
                                        break;
                                    case 10001982:

                                        linkInfo.Title = " Left Side Of Chin Refer to";
                                        break;
                                    case 10001983:

                                        linkInfo.Title = " Right temple Refer to";
                                        break;
                                    case 10001984:

                                        linkInfo.Title = " Left Temple Refer to";
                                        break;

                                    case 10001985:

                                        linkInfo.Title = " Right Eyebrow Refer to";
                                        break;
                                    case 10001986:
                                        linkInfo.Title = " Left Eyebrow refer to";
                                        break;

                                }
                            }
                        }
                        break;
                    // Any filtered package whose Id has no case lands here and stays exactly as
                    // loaded. The break leads to the Add below, so such packages are still
                    // returned, not dropped.
                    default:
                        break;
                }
                // Runs for every package that passed the filter, after its case has finished, so
                // the list receives each package with its new titles already set.
                packages.Add(package);
            }

            // Returns the concrete list as IEnumerable<Package>. Because it is already filled,
            // repeated enumeration by the caller does not call LoadPackages again or repeat any
            // renaming.
            return packages;
        }

        #endregion
    }
}
