/*
 * Walks Home and its four sections for a chosen person and checks each number on screen against
 * values worked out by hand. Tests either add the person through the add-person page or seed it
 * with InsertPerson before StartApp, then move around with tap and back commands. The private
 * helpers turn the text screen into exact label checks, chart rows and the letter strip of the
 * Your Name page. The personal year depends on the current year, so PersonalYear computes it
 * instead of the tests writing it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Pages;
using Xamarin.Forms;
using Xunit;

namespace NumerologyExplorer.Tests
{
    /// <summary>
    /// Home and its four sections, Your Name page: the chosen person's numbers on screen, checked by hand
    /// (John Smith, 15 Jul 1985: J1 O6 H8 N5, S1 M4 I9 T2 H8; month 7, day 15 -> 6, year 1985 -> 5).
    /// </summary>
    public class SectionsTests
    {
        /// <summary>The personal year of a year: day + month + year reduced to one digit.</summary>
        private static string PersonalYear(int dayAndMonth, int year)
        {
            // Computes the digital root of the plain sum. Callers pass month plus day (7 + 15 =
            // 22); for the year 2025 this gives 1 + (22 + 2025 - 1) % 9 = 1 + 2046 % 9 = 4.
            return (1 + (dayAndMonth + year - 1) % 9).ToString();
        }

        private static void Shows(string screen, params string[] labels)
        {
            foreach (string label in labels)
            {
                // The leading space and trailing newline force a whole-value match, so
                // "LblPinnacles2: 1" fails on a screen showing 11.
                Assert.Contains(" " + label + Environment.NewLine, screen);
            }
        }

        /// <summary>The texts of each list row on screen, joined by spaces.</summary>
        private static List<string> Rows(string screen)
        {
            var rows = new List<string>();
            // The number at the start of each screen line is stripped first. A "  row " line opens
            // a new row, and each following "    Label: " line adds its text from character 11 on;
            // labels before the first row are dropped.
            foreach (string line in screen.Split(Environment.NewLine).Select(line => Regex.Replace(line, @"^\s*\d+ ", "")))
            {
                if (line.StartsWith("  row "))
                {
                    rows.Add("");
                }
                else if (line.StartsWith("    Label: ") && rows.Count > 0)
                {
                    rows[rows.Count - 1] = (rows[rows.Count - 1] + " " + line.Substring(11)).Trim();
                }
            }
            return rows;
        }

        /// <summary>The letters of the Your Name page with their values: a vowel's value above it, a consonant's below.</summary>
        private static string Letters(string screen)
        {
            // Takes everything between the HeaderListView layout and the Intensity label, keeping
            // the first word of each label in screen order.
            string block = Regex.Match(screen, @"StackLayout HeaderListView(.*?)Label: Intensity", RegexOptions.Singleline).Groups[1].Value;
            return string.Join(" ", Regex.Matches(block, @"Label: (\S+)").Select(match => match.Groups[1].Value));
        }

        [Fact]
        public void AddedPerson_HomeTilesOpenTheFourSections_WithItsNumbers()
        {
            var host = TestHost.StartApp();
            // No middle name is typed, so every middle-name value below is 0.
            host.Run("type txtFirstName John", "type txtLastName Smith", "type txtDate 15 Jul 1985", "type txtTime 2:30 PM", "tap SUBMIT");

            string home = host.Execute("tap BtnView.png");
            Assert.Contains("== Home ==", home);
            Shows(home, "UserName: JoHN  SMiTH");

            string name = host.Execute("tap YourNameFrame");
            // First name 1+6+8+5 = 20 -> 2 and last name 1+4+9+2+8 = 24 -> 6 give expression 8.
            // Vowels 6+9 = 15 -> 6. Consonant sums 14 -> 5 and 15 -> 6 add to 11, which stays
            // unreduced. Corner stone is J (1) and cap stone is N (5).
            Shows(name, "Label: Your Name", "LblFullNameNum: 2", "LblMiddleNameNum: 0", "LblLastNameNum: 6",
                "LblExpressionNum: 8", "LblMinorExp: 2", "LblAspirationNum: 6", "LblMinorAsp: 6", "LblPersonalityNum: 11",
                "LblMinorPrsn: 5", "LblCornerStone: J (1)", "LblCapStone: N (5)", "PredictionRotionalThou: 8",
                "PredictionBalanceNum: 2", "PredictionSubconciousSelf: 7", "PredictionHiddenPassion: 1,", "LblHiddenPassion2: 8,");
            Assert.Contains("== Home ==", host.Execute("back"));

            string birth = host.Execute("tap BirthDateFrame");
            // Life path is 7 + 6 + 5 = 18 -> 9, and maturity 9 + 8 = 17 -> 8. Pinnacles are 7+6 =
            // 13 -> 4, 6+5 = 11, 4+11 = 15 -> 6 and 7+5 = 12 -> 3. Challenges are |7-6|, |6-5|,
            // their difference 0 and |7-5|. The first cycle and first pinnacle end at 36 - 9 = 27,
            // and the later pinnacles follow in 9-year steps.
            Shows(birth, "Label: Your Birth Date", "LblDOB: 15/07/1985", "LblBirthDayP: 6", "LblEccentricityN: 8",
                "LblLifePN: 9", "LblMaturiyN: 8", "LblBirthdayN: 6", "LblPersonalYearN: " + PersonalYear(22, DateTime.Now.Year),
                "LblCycle1Ages: 0 - 27", "LblCycle2Ages: 27 - 54", "LblCycle3Ages: 54 - **",
                "LblCycle1AgesValue: 7", "LblCycle2AgesValue: 6", "LblCycle3AgesValue: 5",
                "LblAges1: 0 - 27", "LblAges2: 27 - 36", "LblAges3: 36 - 45", "LblAges4: 45 - 54",
                "LblPinnacles1: 4", "LblPinnacles2: 11", "LblPinnacles3: 6", "LblPinnacles4: 3",
                "LblChallenges1: 1", "LblChallenges2: 1", "LblChallenges3: 0", "LblChallenges4: 2");
            host.Execute("back");

            string charts = host.Execute("tap YourChartsFrame");
            Shows(charts, "Label: Your Charts", "LblLifePathE: 10", "LblAspirationE: 6", "LblAspirationP: 8", "LblPersonalityE: 6");
            Assert.DoesNotContain("NoDataGrid", charts);
            List<string> rows = Rows(charts);
            // One chart row per year, from the birth year through nine years past the current one;
            // each row starts with the year and the age.
            Assert.Equal(DateTime.Now.Year + 9 - 1985 + 1, rows.Count);
            Assert.Equal("1985 0 J S 2 2 9", rows[0]);
            // Row 15 is the year 2000 at age 15, so no year is skipped.
            Assert.Equal("2000 15 N T 7 7 6", rows[15]);
            Assert.StartsWith((DateTime.Now.Year + 9) + " " + (DateTime.Now.Year + 9 - 1985) + " ", rows.Last());
            host.Execute("back");

            string predictions = host.Execute("tap PredictionsFrame");
            Shows(predictions, "Label: Your Predictions", "LblExpression: 8", "LblMinorExp: 2", "LblAspiration: 6", "LblMinorA: 6",
                "LblPersonalityNumber: 11", "LblMinorPersonality: 5", "LblCornerStone: J", "LblCapStone: N", "LblRationalT: 8",
                "LblBalanceN: 2", "LblSubconciousSelf: 7", "LblHiddenP: 1,8", "LblLifePathN: 9", "LblMaturityN: 8",
                "LblBirthdayN: 6", "LblPersonalYN: " + PersonalYear(22, DateTime.Now.Year),
                "LblFirstP: 4", "LblSecondP: 11", "LblThirdP: 6", "LblFourthP: 3",
                "LblFirstC: 1", "LblSecondC: 1", "LblThirdC: 0", "LblFourthC: 2",
                "LblPeriodCEY: 7", "LblPeriodCPY: 6", "LblPeriodCLY: 5",
                "LblBridgeLE: 1", "LblBridgeAE: 2", "LblBridgeAP: 4", "LblBridgePE: 6");
            Assert.Contains("== Home ==", host.Execute("back"));
            // The whole walk must have logged no error event.
            Assert.DoesNotContain(ConsoleHost.Events, e => e.StartsWith("error:"));
        }

        [Fact]
        public void EveryTileOfTheFourSections_RunsItsCommand_OpeningTheTextOfItsNumber()
        {
            string year = PersonalYear(22, DateTime.Now.Year);
            // Each entry is "control category head" for one tile of the section. Several Your Name
            // tiles come in pairs that open the same text, and HiddenPassion uses only its first
            // number.
            var tiles = new Dictionary<string, string[]>
            {
                ["YourNameFrame"] = new[]
                {
                    "FrameExpressionNum Expression 8", "FrameMinorExp MinorExp 2", "FrameAspirationNum Aspiration 6",
                    "FrameMinorAsp MinorAsp 6", "FramePersonalityNum Personality 11", "FrameMinorPrsn MinorPersonality 5",
                    "FrameCornerStone CornerStone J", "FrameCapStone CapStone N",
                    "PredictionRotionalThou RationalThought 8", "PredictionRotionalName RationalThought 8",
                    "PredictionBalanceNum BalanceNum 2", "PredictionBalanceNumName BalanceNum 2",
                    "PredictionSubconciousSelf SubconciousSelf 7", "PredictionSubconciousSelfName SubconciousSelf 7",
                    "PredictionHiddenPassion HiddenPassion 1", "PredictionHiddenPassionName HiddenPassion 1"
                },
                ["BirthDateFrame"] = new[]
                {
                    "FrameLifePN LifePath 9", "FrameMaturiyN Maturity 8", "FrameBirthdayN BirthdayNum 6",
                    "FramePersonalYearN PersonalYear " + year,
                    "GridCycle1AgesValue LifeCycle1 7", "GridCycle2AgesValue LifeCycle2 6", "GridCycle3AgesValue LifeCycle3 5",
                    "GridPinnacles1 Pinnacles1 4", "GridPinnacles2 Pinnacles2 11", "GridPinnacles3 Pinnacles3 6", "GridPinnacles4 Pinnacles4 3",
                    "GridChallenges1 Challenges 1", "GridChallenges2 Challenges 1", "GridChallenges3 Challenges 0", "GridChallenges4 Challenges 2"
                },
                ["YourChartsFrame"] = new[]
                {
                    "FrameLifePathE BridgeLifePathExpression 1", "FrameAspirationE BridgeAspirationExpression 2",
                    "FrameAspirationP BridgeAspirationPersonality 4", "FramePersonalityE BridgePersonalityExpression 6"
                },
                ["PredictionsFrame"] = new[]
                {
                    "FrameExpression Expression 8", "FrameMinorExp MinorExp 2", "FrameAspiration Aspiration 6", "FrameMinorA MinorAsp 6",
                    "FramePersonalityNumber Personality 11", "FrameMinorPersonality MinorPersonality 5",
                    "FrameCornerStone CornerStone J", "FrameCapStone CapStone N", "FrameRationalT RationalThought 8",
                    "FrameBalanceN BalanceNum 2", "FrameSubconciousSelf SubconciousSelf 7", "FrameHiddenP HiddenPassion 1",
                    "FrameLifePathN LifePath 9", "FrameMaturityN Maturity 8", "FrameBirthdayN BirthdayNum 6",
                    "FramePersonalYN PersonalYear " + year,
                    "FrameFirstP Pinnacles1 4", "FrameSecondP Pinnacles2 11", "FrameThirdP Pinnacles3 6", "FrameFourthP Pinnacles4 3",
                    "FrameFirstC Challenges 1", "FrameSecondC Challenges 1", "FrameThirdC Challenges 0", "FrameFourthC Challenges 2",
                    "FramePeriodCEY LifeCycle1 7", "FramePeriodCPY LifeCycle2 6", "FramePeriodCLY LifeCycle3 5",
                    "FrameBridgeLE BridgeLifePathExpression 1", "FrameBridgeAE BridgeAspirationExpression 2",
                    "FrameBridgeAP BridgeAspirationPersonality 4", "FrameBridgePE BridgePersonalityExpression 6"
                }
            };
            string folder = TestHost.OpenDatabase();
            TestHost.InsertPerson("John", "Smith", "15 Jul 1985");
            var host = TestHost.StartApp(folder);
            host.Execute("tap BtnView.png");

            var wrong = new List<string>();
            foreach (KeyValuePair<string, string[]> section in tiles)
            {
                host.Execute("tap " + section.Key);
                foreach (string[] tile in section.Value.Select(tile => tile.Split(' ')))
                {
                    string text = Globals.InterfaceConnection.ExecuteScalar<string>(
                        "SELECT Val FROM Numerology WHERE Category = ? AND Head = ?", tile[1], tile[2]);
                    // The expected heading is the first line of the stored text.
                    string heading = text.Split('\n')[0];
                    string view = host.Execute("tap " + tile[0]);
                    string back = host.Execute("back");
                    // A tile counts as wrong if the view lacks that heading or the category's logo
                    // image, or if back does not return to the section. Failures are gathered so
                    // that one run lists them all.
                    if (!view.Contains("Label HeadingLbl: " + heading + Environment.NewLine) || !view.Contains("HeadingImage: Logo" + tile[1])
                        || !back.Contains("== PredictionData =="))
                    {
                        wrong.Add(section.Key + "/" + tile[0]);
                    }
                }
                // Back returns to Home before the next section's frame is tapped.
                host.Execute("back");
            }
            Assert.Empty(wrong);
        }

        [Fact]
        public void HomeArrows_OpenYourName_WithTheLettersSplit_AndGoBack()
        {
            string folder = TestHost.OpenDatabase();
            TestHost.InsertPerson("John", "Smith", "15 Jul 1985");
            var host = TestHost.StartApp(folder);
            host.Execute("tap BtnView.png");

            string yourName = host.Execute("tap RightArrow");

            Assert.Contains("== YourName ==", yourName);
            // In screen order a vowel's value comes before it and a consonant's value after it, so
            // "6 o" and "9 i" are the two vowels.
            Assert.Equal("J 1 6 o h 8 n 5 S 1 m 4 9 i t 2 h 8", Letters(yourName));
            Shows(yourName, "UserName: John Smith", "LblFullNameNum: 2", "LblMiddleNameNum: 0", "LblLastNameNum: 6",
                "LblIntensity: 8", "LblExpressionNum: 8", "LblAspirationNum: 6", "LblPersonalityNum: 11");
            Assert.Contains("== Home ==", host.Execute("back"));
            // Back lands on Home, and LeftArrow from there opens the person list.
            Assert.Contains("== ChoosePerson ==", host.Execute("tap LeftArrow"));
        }

        [Fact]
        public void SecondPerson_GetsItsOwnNumbers_OnEveryScreen()
        {
            // Anna Grace Lee, 29 Nov 1970: A1 N5 N5 A1, G7 R9 A1 C3 E5, L3 E5 E5; month 11, day 29 -> 11, year 1970 -> 8
            string folder = TestHost.OpenDatabase();
            // The first person is chosen and its pages visited before the second is added, so
            // numbers carried over from the first would show up in the checks below.
            TestHost.InsertPerson("John", "Smith", "15 Jul 1985");
            var host = TestHost.StartApp(folder);
            host.Run("tap BtnView.png", "tap YourNameFrame", "back", "tap BirthDateFrame", "back", "tap LeftArrow");
            host.Run("tap BtnAdd.png", "type txtFirstName Anna", "type txtMiddleName Grace", "type txtLastName Lee",
                "type txtDate 29 Nov 1970", "type txtTime 6:00 AM", "tap SUBMIT");

            Shows(host.Execute("tap Anna Grace Lee"), "UserName: aNNa GRaCe Lee");
            // Middle name 7+9+1+3+5 = 25 -> 7; expression 3 + 7 + 4 = 14 -> 5.
            Shows(host.Execute("tap YourNameFrame"), "LblMiddleNameNum: 7", "LblExpressionNum: 5", "LblAspirationNum: 9",
                "LblPersonalityNum: 5", "LblMinorPrsn: 1", "LblCornerStone: a (1)", "PredictionBalanceNum: 2",
                "PredictionSubconciousSelf: 5", "PredictionHiddenPassion: 5");
            host.Execute("back");
            // Birthday 29 -> 11 is kept as 11. Life path 11 + 11 + 8 = 30 -> 3, so the first cycle
            // ends at 36 - 3 = 33, and month plus day 11 + 29 = 40 feeds the personal year.
            Shows(host.Execute("tap BirthDateFrame"), "LblLifePN: 3", "LblBirthdayN: 11", "LblCycle2Ages: 33 - 60",
                "LblPinnacles2: 1", "LblChallenges2: 6", "LblPersonalYearN: " + PersonalYear(40, DateTime.Now.Year));
            host.Execute("back");
            string charts = host.Execute("tap YourChartsFrame");
            Shows(charts, "LblLifePathE: 24", "LblAspirationE: 9", "LblAspirationP: 14", "LblPersonalityE: 18");
            List<string> rows = Rows(charts);
            // For a 1970 birth, row 11 is the year 1981 at age 11.
            Assert.Equal(DateTime.Now.Year + 9 - 1970 + 1, rows.Count);
            Assert.Equal("1981 11 A R E 15 6 5", rows[11]);
            host.Execute("back");
            Shows(host.Execute("tap PredictionsFrame"), "LblLifePathN: 3", "LblExpression: 5", "LblBridgeLE: 2", "LblBridgePE: 0");
            host.Execute("back");

            string yourName = host.Execute("tap RightArrow");
            Assert.Equal("1 a N 5 N 5 1 a G 7 R 9 1 a C 3 5 e L 3 5 e 5 e", Letters(yourName));
            Shows(yourName, "LblIntensity: 5", "LblExpressionNum: 5");
        }

        [Fact]
        public void YourCharts_WithNoPersonChosen_ShowsTheNoDataGrid()
        {
            var host = TestHost.StartApp();
            // Replaces the chosen person with an empty one, so the charts page has nothing to
            // draw.
            Globals.CurrentUserModel = new NumerologyModel.NumerologyData();

            // The page is pushed directly rather than reached through a Home tile, and "screen"
            // only renders what is currently shown.
            Application.Current.MainPage.Navigation.PushAsync(new PredictionData(Navigator.PredictionPages.YourCharts, 3));
            string screen = host.Execute("screen");

            Assert.Contains("== PredictionData ==", screen);
            Assert.Contains("Label: Your Charts", screen);
            Assert.Contains("Label: There is no data", screen);
            // With no data, the page shows its message and leaves MainGrid out entirely.
            Assert.DoesNotContain("MainGrid", screen);
        }
    }
}
