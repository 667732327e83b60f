/*
 * Builds ten dialog packages in memory and saves a chosen subset through _packagesData;
 * separately, it reloads two stored packages and changes their word data. The overload that takes
 * ids gives each package its own PackagesCreator, metadata and PackageWord array. It collects the
 * packages in one list, drops every package whose Id is not among the given ids, and passes the
 * rest to SavePackages in one call. The parameterless overload loads packages 100298 and 100337,
 * lowercases every Phonetic of the first and renumbers DialogSequence on the second from a fixed
 * id order. It returns both packages without saving them. The two overloads share only the
 * _packagesData field, and neither calls the other.
 */
using System;
using System.Collections.Generic;
using EvroTro.Services.Data.Models;
using System.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms;

namespace EvroTro.Services.Data
{
    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        /// <summary>
        /// Filters on Id alone: a package is written only when its Id appears in newPackageIds, so
        /// the caller picks which of the ten hardcoded packages reach storage. Ids in newPackageIds
        /// that match none of them are ignored, and duplicates change nothing. An empty sequence
        /// empties the list before SavePackages is called, so SavePackages still runs, but with no
        /// packages.
        /// </summary>
        private void UpdatePackageVer2(IEnumerable<int> newPackageIds)
        {
            // Holds Package objects despite its name. Packages are appended in the order they are
            // built below, and RemoveAll keeps that relative order, so it is also the order handed
            // to SavePackages.
            var words = new List<Package>();

            // Each package follows the same pattern: create it, set sequence and Id, attach a
            // creator, set metadata and words, mark it not downloaded, then add it to the list.
            var be_zhtZ_zuGetMarried2 = new Package();
            be_zhtZ_zuGetMarried2.PackagesSequence = 8;
            // Id is the only value matched against newPackageIds at the end. PackagesSequence is
            // set separately and is not unique in this list; 7 is used for 100329, 100328 and
            // 100207.
            be_zhtZ_zuGetMarried2.Id = 100330;

            // Every package gets a new PackagesCreator with the same values (Id 4, the same names
            // and empty strings elsewhere), so no creator instance is shared between two packages.
            be_zhtZ_zuGetMarried2.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            be_zhtZ_zuGetMarried2.PlayScreenTypeId = 1;
            // Title and TanslationTitle hold the same text in every package built here.
            // Description sometimes differs, as in "So funny4" here.
            be_zhtZ_zuGetMarried2.Title = "So funny";
            be_zhtZ_zuGetMarried2.TanslationTitle = "So funny";
            be_zhtZ_zuGetMarried2.Description = "So funny4";
            // The packages built here use Level 1, 2 or 100, and IsVip is false for all ten.
            be_zhtZ_zuGetMarried2.Level = 1;
            be_zhtZ_zuGetMarried2.IsVip = false;
            be_zhtZ_zuGetMarried2.IsActive = true;
            be_zhtZ_zuGetMarried2.IsIPA = false;
            be_zhtZ_zuGetMarried2.LanguageId = 3;
            // CreatedAt is read from the clock as each package is built, so the ten timestamps
            // differ slightly, all in UTC, and are new on every call.
            be_zhtZ_zuGetMarried2.CreatedAt = DateTime.UtcNow;
            // Word Ids are distinct across all ten packages in this method. In this array,
            // DialogSequence runs 0 to 9 in listed order.
            be_zhtZ_zuGetMarried2.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10002023, Title ="Say anything else",                              Phonetic ="So how were you doing things on your wedding day?",      DialogSequence = 0},
                new PackageWord{ Id = 10002024, Title ="Most memorable part",                                Phonetic ="What was your aunt doing at the wedding everybody is talking about?",      DialogSequence = 1},
                new PackageWord{ Id = 10002025, Title ="But wasn't your aunt very drunk?",                                 Phonetic ="Another fun thing to do on a honeymoon!",      DialogSequence = 2},
                new PackageWord{ Id = 10002026, Title ="But it was really funny.",                                       Phonetic ="While drunk off his ass, he once climbed up a lamp pole an hour before our wedding!",      DialogSequence = 3},
                new PackageWord{ Id = 10002027, Title ="She thought I was a lamp.",                                    Phonetic ="Was your wedding photographer making jokes like you all night too?",      DialogSequence = 4},
                new PackageWord{ Id = 10002028, Title ="getting a speeding ticket",                                   Phonetic ="We had a \"dry\" wedding.",      DialogSequence = 5},
                new PackageWord{ Id = 10002029, Title ="That's funny.",                                      Phonetic ="The music at our wedding was the worst!",      DialogSequence = 6},
                new PackageWord{ Id = 10002030, Title ="He fell by mistake.",                                    Phonetic ="We had to scream for help and finally a security guard helped us down.",      DialogSequence = 7},
                new PackageWord{ Id = 10002031, Title ="stupid jokes",                                       Phonetic ="Someone was actually drunk at our wedding!",      DialogSequence = 8},
                new PackageWord{ Id = 10002032, Title ="So funny title 10",                                       Phonetic ="So funny phrase 10",      DialogSequence = 9}
            };
            // Downloaded is set to false on every package this method builds, whatever state a
            // stored copy had.
            be_zhtZ_zuGetMarried2.Downloaded = false;

            words.Add(be_zhtZ_zuGetMarried2);

            var be_zhtZ_zuGetMarried = new Package();
            be_zhtZ_zuGetMarried.PackagesSequence = 7;
            // Package 100329 is built after 100330, so the saved order is not sorted by Id.
            be_zhtZ_zuGetMarried.Id = 100329;

            be_zhtZ_zuGetMarried.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            be_zhtZ_zuGetMarried.PlayScreenTypeId = 1;
            be_zhtZ_zuGetMarried.Title = "Get Married";
            be_zhtZ_zuGetMarried.TanslationTitle = "Get Married";
            be_zhtZ_zuGetMarried.Description = "Getting Married";
            be_zhtZ_zuGetMarried.Level = 1;
            be_zhtZ_zuGetMarried.IsVip = false;
            be_zhtZ_zuGetMarried.IsActive = true;
            be_zhtZ_zuGetMarried.IsIPA = false;
            be_zhtZ_zuGetMarried.LanguageId = 3;
            be_zhtZ_zuGetMarried.CreatedAt = DateTime.UtcNow;
            // Two entries repeat text from package 100330: the lamp pole line and the drunk guest
            // line. They carry their own Ids, 10002017 and 10002020, so they remain separate word
            // records.
            be_zhtZ_zuGetMarried.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10002013, Title ="You choose to live together",                              Phonetic ="I love being married but it's a lot of hard work and an emotional roller coaster.",      DialogSequence = 0},
                new PackageWord{ Id = 10002014, Title ="Most memorable",                                Phonetic ="What will you be doing most often be doing on your wedding day?",      DialogSequence = 1},
                new PackageWord{ Id = 10002015, Title ="C'mon, it's your wedding day!",                                 Phonetic ="My happiest moment on my wedding day was finally finishing the wedding ceremony and I could relax.",      DialogSequence = 2},
                new PackageWord{ Id = 10002016, Title ="someone in the wedding gets drunk",                                    Phonetic ="The day was a big success, but the next day was filled with a lot of accusations",      DialogSequence = 3},
                new PackageWord{ Id = 10002017, Title ="But it was really funny.",                                   Phonetic ="While drunk off his ass, he once climbed up a lamp pole an hour before our wedding!",      DialogSequence = 4},
                new PackageWord{ Id = 10002018, Title ="I kinda like it",                                      Phonetic ="It's also an adventure to have a honeymoon together.",      DialogSequence = 5},
                new PackageWord{ Id = 10002019, Title ="didn't you fight?",                                    Phonetic ="It's interesting that you chose to spend your honeymoon together.",      DialogSequence = 6},
                new PackageWord{ Id = 10002020, Title ="stupid jokes",                                       Phonetic ="Someone was actually drunk at our wedding!",      DialogSequence = 7},
                new PackageWord{ Id = 10002021, Title ="Some of them just take such terrible photos.",                                       Phonetic ="I've seen awful stories of photographers breaking into jokes all night at the wedding and it was too annoying.",      DialogSequence = 8},
                new PackageWord{ Id = 10002022, Title ="What made it funny?",                                       Phonetic ="What I thought was the funniest thing someone was doing at my wedding:",      DialogSequence = 9}
            };
            // Like every package here, it ends with Downloaded false before being appended.
            be_zhtZ_zuGetMarried.Downloaded = false;

            words.Add(be_zhtZ_zuGetMarried);

            var en_zh_zuGridlock3 = new Package();
            en_zh_zuGridlock3.PackagesSequence = 6;
            // Package 100327 is added before 100328, again out of Id order.
            en_zh_zuGridlock3.Id = 100327;

            en_zh_zuGridlock3.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            en_zh_zuGridlock3.PlayScreenTypeId = 1;
            en_zh_zuGridlock3.Title = "Gridlock3";
            en_zh_zuGridlock3.TanslationTitle = "Gridlock3";
            en_zh_zuGridlock3.Description = "Gridlock3";
            // The four packages with Level 100 (100327, 100328, 100287, 100288) are also the only
            // ones here whose IsIPA is true.
            en_zh_zuGridlock3.Level = 100;
            en_zh_zuGridlock3.IsVip = false;
            en_zh_zuGridlock3.IsActive = true;
            en_zh_zuGridlock3.IsIPA = true;
            en_zh_zuGridlock3.LanguageId = 3;
            en_zh_zuGridlock3.CreatedAt = DateTime.UtcNow;
            // Nine words with Ids 10002101 to 10002109. The next package continues at 10002110, so
            // the ranges do not overlap.
            en_zh_zuGridlock3.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10002101, Title ="Goddamned highway construction",                              Phonetic ="It's the high volume of cars at the same time at the same place.",      DialogSequence = 0},
                new PackageWord{ Id = 10002102, Title ="Stop and go driving",                                Phonetic ="",      DialogSequence = 1},
                new PackageWord{ Id = 10002103, Title ="Because there are so many cars in one place at one time",                                 Phonetic ="Have you heard of \"stop and go\"?",      DialogSequence = 2},
                new PackageWord{ Id = 10002104, Title ="The road gets narrower",                                    Phonetic ="It's when you're in gridlock and then the traffic starts moving again but you have to keep starting and stopping.",      DialogSequence = 3},
                new PackageWord{ Id = 10002105, Title ="The Turnpile Protest",                                   Phonetic ="Yeah, I didn't know there was this group of people called \"Occupy DC\" protesting the downtown construction.",      DialogSequence = 4},
                new PackageWord{ Id = 10002106, Title ="They're blocked off",                                      Phonetic ="They can't drive through because the downtown road is closed so the protesters can protest.",      DialogSequence = 5},
                new PackageWord{ Id = 10002107, Title ="Avoid it!",                                    Phonetic ="Yes.",      DialogSequence = 6},
                new PackageWord{ Id = 10002108, Title ="Walking",                                       Phonetic ="Yeah, and there are many construction workers there too, which makes it very busy.",      DialogSequence = 7},
                new PackageWord{ Id = 10002109, Title ="There is a lot of activity at the same time and the same place.",                                       Phonetic ="Typically there is too much congestion that is caused by construction.",      DialogSequence = 8}
            };
            en_zh_zuGridlock3.Downloaded = false;

            // After this Add the list holds three packages, all with LanguageId 3.
            words.Add(en_zh_zuGridlock3);

            var en_zh_zuGridlock2 = new Package();
            en_zh_zuGridlock2.PackagesSequence = 7;
            // The title Gridlock2 is used again by package 100288 further down. In memory the two
            // are told apart only by Id, LanguageId and Description.
            en_zh_zuGridlock2.Id = 100328;

            en_zh_zuGridlock2.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            en_zh_zuGridlock2.PlayScreenTypeId = 1;
            en_zh_zuGridlock2.Title = "Gridlock2";
            en_zh_zuGridlock2.TanslationTitle = "Gridlock2";
            en_zh_zuGridlock2.Description = "Gridlock2";
            en_zh_zuGridlock2.Level = 100;
            en_zh_zuGridlock2.IsVip = false;
            en_zh_zuGridlock2.IsActive = true;
            en_zh_zuGridlock2.IsIPA = true;
            en_zh_zuGridlock2.LanguageId = 3;
            en_zh_zuGridlock2.CreatedAt = DateTime.UtcNow;
            // Ids 10002110 to 10002118 follow directly after the previous package's range.
            // DialogSequence again runs 0 to 8 in listed order.
            en_zh_zuGridlock2.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10002110, Title ="Gridlock2 title 1",      Phonetic ="Gridlock2 phrase 1",      DialogSequence = 0},
                new PackageWord{ Id = 10002111, Title ="Gridlock2 title 2",      Phonetic ="Gridlock2 phrase 2",      DialogSequence = 1},
                new PackageWord{ Id = 10002112, Title ="Gridlock2 title 3",      Phonetic ="Gridlock2 phrase 3",      DialogSequence = 2},
                new PackageWord{ Id = 10002113, Title ="Gridlock2 title 4",      Phonetic ="Gridlock2 phrase 4",      DialogSequence = 3},
                new PackageWord{ Id = 10002114, Title ="Gridlock2 title 5",      Phonetic ="Gridlock2 phrase 5",      DialogSequence = 4},
                new PackageWord{ Id = 10002115, Title ="Gridlock2 title 6",      Phonetic ="Gridlock2 phrase 6",      DialogSequence = 5},
                new PackageWord{ Id = 10002116, Title ="Gridlock2 title 7",      Phonetic ="Gridlock2 phrase 7",      DialogSequence = 6},
                new PackageWord{ Id = 10002117, Title ="Gridlock2 title 8",      Phonetic ="Gridlock2 phrase 8",      DialogSequence = 7},
                new PackageWord{ Id = 10002118, Title ="Gridlock2 title 9",      Phonetic ="Gridlock2 phrase 9",      DialogSequence = 8}
            };
            en_zh_zuGridlock2.Downloaded = false;

            words.Add(en_zh_zuGridlock2);

            var en_zh_zuGridlock5 = new Package();
            en_zh_zuGridlock5.PackagesSequence = 1;
            // Package 100337 is also the toPackage that the parameterless overload loads and
            // renumbers. Its PackagesSequence of 1 is the lowest in this method.
            en_zh_zuGridlock5.Id = 100337;

            en_zh_zuGridlock5.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            en_zh_zuGridlock5.PlayScreenTypeId = 1;
            en_zh_zuGridlock5.Title = "Gridlock5";
            en_zh_zuGridlock5.TanslationTitle = "Gridlock5";
            en_zh_zuGridlock5.Description = "Gridlock5 description";
            // Level 2 is shared by this package and the three packages that take their Id from the
            // id local below.
            en_zh_zuGridlock5.Level = 2;
            en_zh_zuGridlock5.IsVip = false;
            en_zh_zuGridlock5.IsActive = true;
            en_zh_zuGridlock5.IsIPA = false;
            en_zh_zuGridlock5.LanguageId = 3;
            en_zh_zuGridlock5.CreatedAt = DateTime.UtcNow;
            // Array order is not dialog order here: the DialogSequence values 0 to 9 are each used
            // once but assigned out of listed order. For example, 10002039 is listed seventh yet
            // has DialogSequence 0. Every value matches the word's index in idsOrderFromPackage in
            // the parameterless overload, so that renumbering reproduces exactly the sequence
            // stored here.
            en_zh_zuGridlock5.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10002033, Title ="A protest",                                      Phonetic ="That's what I heard.",      DialogSequence = 5},
                new PackageWord{ Id = 10002034, Title ="Road construction",                                Phonetic ="Do you know what makes gridlock traffic?",      DialogSequence = 4},
                new PackageWord{ Id = 10002035, Title ="The walk to that location",                                    Phonetic ="Have you ever gone up that stairway?",      DialogSequence = 7},
                new PackageWord{ Id = 10002036, Title ="That's absurd!",                                   Phonetic ="I don't know about that day.",      DialogSequence = 9},
                new PackageWord{ Id = 10002037, Title ="Narrower road",                                    Phonetic ="The road is no longer big enough so it gets narrower.",      DialogSequence = 3},
                new PackageWord{ Id = 10002038, Title ="At lunch break",                                 Phonetic ="They work very early in the morning.",      DialogSequence = 6},
                new PackageWord{ Id = 10002039, Title ="Because downtown construction",                              Phonetic ="Because there's a lot of construction so a lot of cars and buses.",      DialogSequence = 0},
                new PackageWord{ Id = 10002040, Title ="Closing down that road",                                       Phonetic ="Because they're protesting the condos.",      DialogSequence = 2},
                new PackageWord{ Id = 10002041, Title ="Avoid that road to avoid traffic",                                       Phonetic ="Yeah.",      DialogSequence = 8},
                new PackageWord{ Id = 10002042, Title ="Because of the protesters",                                     Phonetic ="What makes that road gridlock traffic?",      DialogSequence = 1}
            };
            en_zh_zuGridlock5.Downloaded = false;

            // This is the fifth and last package with LanguageId 3. Every package built after it
            // uses LanguageId 1.
            words.Add(en_zh_zuGridlock5);

            var en_zh_zuGridlock = new Package();
            en_zh_zuGridlock.PackagesSequence = 11;
            // Package 100287 gets PackagesSequence 11 and the next one gets 12, the two highest
            // values in this list.
            en_zh_zuGridlock.Id = 100287;

            en_zh_zuGridlock.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            en_zh_zuGridlock.PlayScreenTypeId = 1;
            en_zh_zuGridlock.Title = "Gridlock";
            en_zh_zuGridlock.TanslationTitle = "Gridlock";
            en_zh_zuGridlock.Description = "Gridlock";
            en_zh_zuGridlock.Level = 100;
            en_zh_zuGridlock.IsVip = false;
            en_zh_zuGridlock.IsActive = true;
            en_zh_zuGridlock.IsIPA = true;
            en_zh_zuGridlock.LanguageId = 1;
            en_zh_zuGridlock.CreatedAt = DateTime.UtcNow;
            // DialogSequence here runs 4 to 7 rather than starting at 0. Package 100288 continues
            // the count with 8 to 11.
            en_zh_zuGridlock.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10001163, Title ="Constipation traffic",                              Phonetic ="Gridlock traffic is for when the cars aren't moving because of something big in the road.",      DialogSequence = 4},
                new PackageWord{ Id = 10001164, Title ="I see!",                                Phonetic ="Gridlock traffic is when a lot of cars and buses are stuck on the same place all together.",      DialogSequence = 5},
                new PackageWord{ Id = 10001165, Title ="What makes it gridlock?",                                 Phonetic ="Gridlock traffic is like constipation traffic?",      DialogSequence = 6},
                new PackageWord{ Id = 10001166, Title ="Clogged like your toilet!",                                    Phonetic ="Haha!",      DialogSequence = 7}
            };
            en_zh_zuGridlock.Downloaded = false;

            words.Add(en_zh_zuGridlock);

            var en_zh_zuGridlock2_2 = new Package();
            en_zh_zuGridlock2_2.PackagesSequence = 12;
            // Its Id 100288 directly follows 100287 above, and its Description "Gridlock2_a" is
            // what separates it from package 100328, which has the same title.
            en_zh_zuGridlock2_2.Id = 100288;

            en_zh_zuGridlock2_2.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            en_zh_zuGridlock2_2.PlayScreenTypeId = 1;
            en_zh_zuGridlock2_2.Title = "Gridlock2";
            en_zh_zuGridlock2_2.TanslationTitle = "Gridlock2";
            en_zh_zuGridlock2_2.Description = "Gridlock2_a";
            en_zh_zuGridlock2_2.Level = 100;
            en_zh_zuGridlock2_2.IsVip = false;
            en_zh_zuGridlock2_2.IsActive = true;
            en_zh_zuGridlock2_2.IsIPA = true;
            en_zh_zuGridlock2_2.LanguageId = 1;
            en_zh_zuGridlock2_2.CreatedAt = DateTime.UtcNow;
            // Four words with DialogSequence 8 to 11, continuing where package 100287 stopped at
            // 7.
            en_zh_zuGridlock2_2.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10001167, Title ="People's Pick!",                              Phonetic ="Oh man, this is a rare one. That means people really enjoyed this package.",      DialogSequence = 8},
                new PackageWord{ Id = 10001168, Title ="Uh-oh",                                Phonetic ="It's an obvious phrase! \"Stop and go driving's\" when you're driving and then stopping all over again so it's an uphill battle.",      DialogSequence = 9},
                new PackageWord{ Id = 10001169, Title ="Because the traffic has to stop and start repeatedly",                                 Phonetic ="Do you know what makes that a hard drive?",      DialogSequence = 10},
                new PackageWord{ Id = 10001170, Title ="You'll get carsick",                                    Phonetic ="Because it's like being on a roller coaster.",      DialogSequence = 11}
            };
            en_zh_zuGridlock2_2.Downloaded = false;

            words.Add(en_zh_zuGridlock2_2);

            // id is a reused local. It is assigned before each of the last three packages and
            // copied into Id: 259 here, then 100207 and then 100208.
            var id = 259;
            var zh_enyue_enGridlock4 = new Package();
            zh_enyue_enGridlock4.PackagesSequence = 6;
            zh_enyue_enGridlock4.Id = id;
            // The description is held in a verbatim-string local and assigned further down. In
            // this package Level, flags, LanguageId and CreatedAt are set before Creator, an order
            // that differs from the other blocks.
            var gridlock4Description = @"Gridlock 4 description";
            zh_enyue_enGridlock4.Level = 2;
            zh_enyue_enGridlock4.IsVip = false;
            zh_enyue_enGridlock4.IsActive = true;
            zh_enyue_enGridlock4.IsIPA = false;
            zh_enyue_enGridlock4.LanguageId = 1;
            zh_enyue_enGridlock4.CreatedAt = DateTime.UtcNow;

            zh_enyue_enGridlock4.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            zh_enyue_enGridlock4.PlayScreenTypeId = 1;
            zh_enyue_enGridlock4.Title = "Gridlock 4";
            zh_enyue_enGridlock4.TanslationTitle = "Gridlock 4";
            zh_enyue_enGridlock4.Description = gridlock4Description;

            // Word Ids here are six digits, 999292 to 999301, while every other package uses
            // eight-digit Ids. None of them collide.
            zh_enyue_enGridlock4.Words = new PackageWord[]
            {
                new PackageWord{ Id = 999292, Title ="Because of construction in Daan Forest Park",    Phonetic ="Why is that still causing gridlock traffic?",              DialogSequence = 0},
                new PackageWord{ Id = 999293, Title ="The bus doesn't run anymore",                    Phonetic ="So that bus doesn't go anymore?",                           DialogSequence = 1},
                new PackageWord{ Id = 999294, Title ="Later",                                          Phonetic ="Did they move it someplace else later?",                    DialogSequence = 2},
                new PackageWord{ Id = 999295, Title ="Because the protest is still there",             Phonetic ="I heard there's still a protest about the construction. Is it related?", DialogSequence = 3},
                new PackageWord{ Id = 999296, Title ="By bus",                                         Phonetic ="Did you do something like take the normal route around the protest?",       DialogSequence = 4},
                new PackageWord{ Id = 999297, Title ="If you want to",                                 Phonetic ="Let's take a bus to look at it sometime.",                                  DialogSequence = 5},
                new PackageWord{ Id = 999298, Title ="Where I can see it",                            Phonetic ="Where does it look better?",                                                DialogSequence = 6},
                new PackageWord{ Id = 999299, Title ="At the location",                               Phonetic ="People are documenting it.",                                                DialogSequence = 7},
                new PackageWord{ Id = 999300, Title ="Online",                                         Phonetic ="What has happened is it's been filmed.",                                    DialogSequence = 8},
                new PackageWord{ Id = 999301, Title ="The best part",                                  Phonetic ="I heard they still haven't finished what they were doing over a month ago.", DialogSequence = 9}
            };
            zh_enyue_enGridlock4.Downloaded = false;

            // After this Add the list holds eight packages; two more follow before filtering.
            words.Add(zh_enyue_enGridlock4);

            id = 100207;
            var zh_enyue_enGridlock3 = new Package();
            zh_enyue_enGridlock3.PackagesSequence = 7;
            // Gets 100207 from id, which was reassigned on the line above. PackagesSequence 7
            // repeats a value already used twice in this list.
            zh_enyue_enGridlock3.Id = id;
            var gridlock3Description = @"Gridlock 3 description";

            zh_enyue_enGridlock3.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            zh_enyue_enGridlock3.PlayScreenTypeId = 1;
            zh_enyue_enGridlock3.Title = "Gridlock 3";
            zh_enyue_enGridlock3.TanslationTitle = "Gridlock 3";
            // IsIPA and LanguageId are set before Description and Level here. Each is a separate
            // assignment on the new object, just in a different order from the earlier blocks.
            zh_enyue_enGridlock3.IsIPA = false;
            zh_enyue_enGridlock3.LanguageId = 1;
            zh_enyue_enGridlock3.Description = gridlock3Description;
            zh_enyue_enGridlock3.Level = 2;
            zh_enyue_enGridlock3.IsVip = false;
            zh_enyue_enGridlock3.IsActive = true;
            zh_enyue_enGridlock3.CreatedAt = DateTime.UtcNow;
            // Ids 10001307 to 10001316 are followed directly by the next package's range, 10001317
            // to 10001326. DialogSequence runs 0 to 9 in listed order.
            zh_enyue_enGridlock3.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10001307, Title ="Nooooooo!",       Phonetic ="So what do you have to do now?",      DialogSequence = 0},
                new PackageWord{ Id = 10001308, Title ="Walk",            Phonetic ="Just walk?",      DialogSequence = 1},
                new PackageWord{ Id = 10001309, Title ="I did a half an hour walk", Phonetic ="You did a walk?",      DialogSequence = 2},
                new PackageWord{ Id = 10001310, Title ="Wow",             Phonetic ="Did you see any changes?",      DialogSequence = 3},
                new PackageWord{ Id = 10001311, Title ="Of course not",   Phonetic ="Did work get closer to that type of building yet?",      DialogSequence = 4},
                new PackageWord{ Id = 10001312, Title ="The faster it gets done the better",Phonetic ="What'e more normal?",      DialogSequence = 5},
                new PackageWord{ Id = 10001313, Title ="But it doesn't take that long",Phonetic ="What do you think about it taking five years?",      DialogSequence = 6},
                new PackageWord{ Id = 10001314, Title ="A long time",     Phonetic ="Five years is not fast. Do you remember how to pronounce five in Cantonese?",      DialogSequence = 7},
                new PackageWord{ Id = 10001315, Title ="Five",            Phonetic ="Yes it takes too long.",      DialogSequence = 8},
                new PackageWord{ Id = 10001316, Title ="Five years",      Phonetic ="Five?",      DialogSequence = 9}
            };
            zh_enyue_enGridlock3.Downloaded = false;

            words.Add(zh_enyue_enGridlock3);

            id = 100208;
            var zh_enyue_enGridlock = new Package();
            zh_enyue_enGridlock.PackagesSequence = 8;
            // Gets 100208, the last value assigned to id. It is the tenth and final package added.
            zh_enyue_enGridlock.Id = id;
            var gridlockDescription = @"Gridlock description";

            zh_enyue_enGridlock.Creator = new PackagesCreator
            {
                Id = 4,
                Bio = String.Empty,
                Name = "EvroTro",
                NameTranslation = "Dictionary",
                AvatarUrl = String.Empty,
                ImgBackground = string.Empty,
                SupportedLanguageTranslation = String.Empty,
                SupportedLanguage = string.Empty
            };
            zh_enyue_enGridlock.PlayScreenTypeId = 1;
            zh_enyue_enGridlock.Title = "Gridlock";
            zh_enyue_enGridlock.TanslationTitle = "Gridlock";
            zh_enyue_enGridlock.Description = gridlockDescription;
            zh_enyue_enGridlock.Level = 2;
            zh_enyue_enGridlock.IsVip = false;
            zh_enyue_enGridlock.IsIPA = false;
            zh_enyue_enGridlock.LanguageId = 1;
            zh_enyue_enGridlock.IsActive = true;
            zh_enyue_enGridlock.CreatedAt = DateTime.UtcNow;
            // Two entries share the Title "No way" (10001320 and 10001325) but have different Ids,
            // phrases and DialogSequence values.
            zh_enyue_enGridlock.Words = new PackageWord[]
            {
                new PackageWord{ Id = 10001317, Title ="Horrified",      Phonetic ="Oh. So are the buses making it worse?",      DialogSequence = 0},
                new PackageWord{ Id = 10001318, Title ="Not as bad",     Phonetic ="Oh, as bad as road construction.",      DialogSequence = 1},
                new PackageWord{ Id = 10001319, Title ="The bus route",  Phonetic ="Did the traffic improve after that or some time after that?",      DialogSequence = 2},
                new PackageWord{ Id = 10001320, Title ="No way",         Phonetic ="Do you think the bus works make the roads more crowded?",      DialogSequence = 3},
                new PackageWord{ Id = 10001321, Title ="Repainting lines",Phonetic ="They rerouted the bus a while ago.",      DialogSequence = 4},
                new PackageWord{ Id = 10001322, Title ="Repainted",      Phonetic ="Did they do something like repaint lines on the road?",      DialogSequence = 5},
                new PackageWord{ Id = 10001323, Title ="Once a day",     Phonetic ="Usually they repair the places and by the time they're done they have to start over again.",      DialogSequence = 6},
                new PackageWord{ Id = 10001324, Title ="Horrible",      Phonetic ="Do you have to drive through it?",      DialogSequence = 7},
                new PackageWord{ Id = 10001325, Title ="No way",     Phonetic ="Doesn't it get gridlock?",      DialogSequence = 8},
                new PackageWord{ Id = 10001326, Title ="24 hours",  Phonetic ="So it's still gridlock?",      DialogSequence = 9}
            };
            zh_enyue_enGridlock.Downloaded = false;

            words.Add(zh_enyue_enGridlock);

            // Contains runs once for each package in the list, so a lazily produced newPackageIds
            // is enumerated up to ten times. A null newPackageIds makes LINQ's Contains throw
            // ArgumentNullException, so nothing is saved. Example: with ids {100337, 100288} only
            // the Gridlock5 package and the second Gridlock2 package remain, in that order.
            words.RemoveAll(item => !newPackageIds.Contains(item.Id));

            // One call writes every package that survived the filter. How existing records with
            // the same Id, or an empty list, are handled is left to SavePackages.
            _packagesData.SavePackages(words);
        }

        /// <summary>
        /// Takes no ids and performs no write. Both packages are loaded, changed in memory and
        /// returned; nothing in this method writes them back.
        /// </summary>
        private IEnumerable<Package> UpdatePackageVer2()
        {
            var packages = new List<Package>();

            // Both loads use the same store as the other overload. 100337 is the Id of its
            // Gridlock5 package, while 100298 is not among the ten it builds. Both results and
            // their Words are dereferenced below without checks, so each package must be found
            // with a non-null Words.
            var fromPackage = _packagesData.LoadPackage(100298);
            var toPackage = _packagesData.LoadPackage(100337);

            // Word Ids of package 100337 in dialog order; a matching word's new DialogSequence is
            // its zero-based index here. Example: 10002042 sits at index 1 and gets DialogSequence
            // 1, and 10002036, the last entry, gets 9. Although named after fromPackage, this list
            // is applied only to toPackage.
            var idsOrderFromPackage = new[]
                {  
                    10002039,
                    10002042,
                    10002040,
                    10002037,
                    10002034,
                    10002033,
                    10002038,
                    10002035,
                    10002041,
                    10002036
                };

            // Lowercases each word's Phonetic in place on the loaded object, so every Phonetic
            // must be non-null. string.ToLower without arguments follows the current culture's
            // casing rules.
            foreach(var word in fromPackage.Words)
            {
                word.Phonetic = word.Phonetic.ToLower();
            }

            // Words whose Id is absent from the list keep whatever DialogSequence they were loaded
            // with.
            foreach(var word in toPackage.Words)
            {
                if(idsOrderFromPackage.Contains(word.Id))
                {
                    // IndexOf on the array resolves to the IEnumerable extension imported through
                    // Xamarin.Forms.Internals and returns the first match. The Contains check
                    // above ensures it never yields -1 here.
                    word.DialogSequence = idsOrderFromPackage.IndexOf(word.Id);
                }
            }

            // The returned list always holds exactly two entries: the lowercased package first,
            // then the renumbered one.
            packages.Add(fromPackage);
            packages.Add(toPackage);

            // The caller receives the changed objects. Any persistence of these edits has to
            // happen outside this method.
            return packages;
        }
    }
}
