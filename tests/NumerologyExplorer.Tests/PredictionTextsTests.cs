/*
 * Checks that the prediction table holds a text for every category and number the calculator can
 * produce, and an About text for every category that appears. The calculator runs over a
 * repeatable series of generated persons, one per day. Each non-empty value left in
 * Globals.PredictionModel is collected, together with every capital letter for the two
 * letter-based categories. Each pair is then looked up through NumeroModel.GetPrediction, and all
 * gaps are reported in one sorted list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using Xunit;

namespace NumerologyExplorer.Tests
{
    public class PredictionTextsTests
    {
        /// <summary>
        /// Short names, names whose only vowel-like letter is Y, all-vowel names, a hyphen, an
        /// apostrophe and a single consonant; the loop mixes them in on some days.
        /// </summary>
        private static readonly string[] OddNames = { "Ty", "Lynn", "Io", "Eua", "Brynn", "Mary-Jane", "O'Neil", "X" };

        /// <summary>
        /// Pairs each field of the prediction model with the category its text is stored under. The
        /// four challenges share one category, and HiddenPassion contributes only the number before
        /// its first comma.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> Heads(PredictionModel prediction)
        {
            yield return Pair("Expression", prediction.Expression);
            yield return Pair("MinorExp", prediction.MinorExp);
            yield return Pair("Aspiration", prediction.Aspiration);
            yield return Pair("MinorAsp", prediction.MinorAsp);
            yield return Pair("Personality", prediction.PersonalityNumber);
            yield return Pair("MinorPersonality", prediction.MinorPersonality);
            yield return Pair("CornerStone", prediction.CornerStone);
            yield return Pair("CapStone", prediction.CapStone);
            yield return Pair("RationalThought", prediction.RotionalThought);
            yield return Pair("BalanceNum", prediction.BalanceNumber);
            yield return Pair("SubconciousSelf", prediction.SubconciousSelf);
            yield return Pair("HiddenPassion", prediction.HiddenPassion.Split(',')[0]);
            yield return Pair("LifePath", prediction.LifePathNumber);
            yield return Pair("Maturity", prediction.MaturityNumber);
            yield return Pair("BirthdayNum", prediction.BirthdayNumber);
            yield return Pair("PersonalYear", prediction.PersonalYearNumber);
            yield return Pair("Pinnacles1", prediction.FirstPinnacle);
            yield return Pair("Pinnacles2", prediction.SecondPinnacle);
            yield return Pair("Pinnacles3", prediction.ThirdPinnacle);
            yield return Pair("Pinnacles4", prediction.FourthPinnacle);
            yield return Pair("Challenges", prediction.FirstChallenge);
            yield return Pair("Challenges", prediction.SecondChallenge);
            yield return Pair("Challenges", prediction.ThirdChallenge);
            yield return Pair("Challenges", prediction.FourthChallenge);
            yield return Pair("LifeCycle1", prediction.EarlyYear);
            yield return Pair("LifeCycle2", prediction.ProductiveYear);
            yield return Pair("LifeCycle3", prediction.LaterYear);
            yield return Pair("BridgeLifePathExpression", prediction.BridgeLPE);
            yield return Pair("BridgeAspirationExpression", prediction.BridgeAE);
            yield return Pair("BridgeAspirationPersonality", prediction.BridgeAP);
            yield return Pair("BridgePersonalityExpression", prediction.BridgePE);
        }

        private static KeyValuePair<string, string> Pair(string category, string head)
        {
            return new KeyValuePair<string, string>(category, head);
        }

        [Fact]
        public void EveryValueTheCalculatorGives_HasATextAndItsCategoryAnAbout()
        {
            TestHost.OpenDatabase();

            // A fixed seed makes every run generate the same names, so a reported gap can be
            // reproduced.
            var random = new Random(11);
            Func<int, string> word = length => new string(Enumerable.Range(0, length)
                .Select(i => (char)('A' + random.Next(26))).ToArray());
            var asked = new HashSet<KeyValuePair<string, string>>();

            for (DateTime birth = new DateTime(1900, 1, 1); birth.Year <= 2030; birth = birth.AddDays(1))
            {
                // Days divisible by 9, 7 and 5 swap in an odd name for the first, last and nick
                // name. Otherwise the names are random words of capital letters, the middle name
                // is null about one time in three, and the nick name is empty about half the time.
                string first = birth.Day % 9 == 0 ? OddNames[birth.Month % OddNames.Length] : word(random.Next(1, 10));
                var person = new NumerologyModel.NumerologyData
                {
                    FirstName = first,
                    MiddleName = random.Next(3) == 0 ? null : word(random.Next(1, 8)),
                    LastName = birth.Day % 7 == 0 ? OddNames[birth.Year % OddNames.Length] : word(random.Next(1, 12)),
                    NickName = birth.Day % 5 == 0 ? OddNames[birth.Day % OddNames.Length] : (random.Next(2) == 0 ? "" : word(random.Next(1, 7))),
                    DateOfBirth = birth.ToString("d MMM yyyy", CultureInfo.InvariantCulture)
                };
                // Only the non-empty parts are joined, so a null middle name leaves a single space
                // between first and last name.
                person.FullName = string.Join(" ", new[] { person.FirstName, person.MiddleName, person.LastName }.Where(name => !string.IsNullOrEmpty(name)));

                // The three calls run in this order, and the model is read only after all of them;
                // empty values are dropped so they are never looked up.
                NumerologyCls.SetYourName(person);
                NumerologyCls.SetBirthDay(person);
                NumerologyCls.SetChart(person);
                asked.UnionWith(Heads(Globals.PredictionModel).Where(pair => !string.IsNullOrEmpty(pair.Value)));
            }
            // Corner and cap stone heads are letters, so all 26 capitals are required to have a
            // text even if no generated name produced them.
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                asked.Add(Pair("CornerStone", letter.ToString()));
                asked.Add(Pair("CapStone", letter.ToString()));
            }

            // Builds Category|Head strings for both kinds of gap: pairs whose text is null or
            // blank, and distinct categories without an About row; sorting keeps the failure
            // message stable.
            List<string> missing = asked
                .Where(pair => string.IsNullOrWhiteSpace(NumeroModel.GetPrediction(pair.Key, pair.Value)?.Val))
                .Select(pair => pair.Key + "|" + pair.Value)
                .Concat(asked.Select(pair => pair.Key).Distinct()
                    .Where(category => string.IsNullOrWhiteSpace(NumeroModel.GetPrediction(category, "About")?.Val))
                    .Select(category => category + "|About"))
                .OrderBy(entry => entry)
                .ToList();
            Assert.Empty(missing);
        }
    }
}
