/*
 * Checks the numbers NumerologyCls derives from a name and a birth date. GetNameValue,
 * GetNumerologyNum and the other Get methods return their results. Each Set method writes its
 * results as strings into the shared Globals.PredictionModel, so a test reads that model right
 * after its own call. Most expected values below can be traced by hand from the letter values and
 * the reduction rule that the first two tests pin down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using Xunit;

namespace NumerologyExplorer.Tests
{
    public class NumerologyRulesTests
    {
        /// <summary>
        /// Mixed case, a null middle name and an empty nickname, so the name code meets each of
        /// these.
        /// </summary>
        private static NumerologyModel.NumerologyData JohnSmith()
        {
            return new NumerologyModel.NumerologyData
            {
                FirstName = "JoHN",
                MiddleName = null,
                LastName = "SMiTH",
                FullName = "JoHN SMiTH",
                NickName = "",
                DateOfBirth = "15 Jul 1985",
                BirthTime = "6:30 AM"
            };
        }

        [Fact]
        public void LetterValues_CycleEveryNineLetters_InAnyCase()
        {
            // Letters run 1 to 9 from a, again from j and again from s, so z is 8; anything else,
            // and null, is 0.
            Assert.Equal(1, NumerologyCls.GetNameValue("a"));
            Assert.Equal(9, NumerologyCls.GetNameValue("I"));
            Assert.Equal(1, NumerologyCls.GetNameValue("j"));
            Assert.Equal(9, NumerologyCls.GetNameValue("R"));
            Assert.Equal(1, NumerologyCls.GetNameValue("s"));
            Assert.Equal(8, NumerologyCls.GetNameValue("Z"));
            Assert.Equal(0, NumerologyCls.GetNameValue("-"));
            Assert.Equal(0, NumerologyCls.GetNameValue(null));
        }

        [Fact]
        public void Reduction_KeepsMasterNumbers()
        {
            // Digits are summed until one digit remains, but 11, 22 and 33 are kept. 29 gives 11,
            // 19 gives 10 then 1, and 44 gives 8 because 44 is not kept.
            Assert.Equal(11, NumerologyCls.GetNumerologyNum(29));
            Assert.Equal(22, NumerologyCls.GetNumerologyNum(22));
            Assert.Equal(33, NumerologyCls.GetNumerologyNum(33));
            Assert.Equal(8, NumerologyCls.GetNumerologyNum(44));
            Assert.Equal(1, NumerologyCls.GetNumerologyNum(19));
        }

        [Fact]
        public void LifePath_Of15Jul1985_Is9()
        {
            // 1+5+7+1+9+8+5 = 36, and 3+6 = 9.
            Assert.Equal(9, NumerologyCls.GetLifePathNum(new DateTime(1985, 7, 15)));
        }

        [Fact]
        public void Expression_OfJohnSmith_Is8_WhateverTheCase()
        {
            // JOHN is 1+6+8+5 = 20 and SMITH is 1+4+9+2+8 = 24; together they make 44, which
            // reduces to 8.
            Assert.Equal(8, NumerologyCls.GetExpressionNum("JOHN SMITH"));
            Assert.Equal(8, NumerologyCls.GetExpressionNum("JoHN SMiTH"));
        }

        [Fact]
        public void SetYourName_WithoutMiddleName_SplitsVowelsAndConsonants()
        {
            NumerologyCls.SetYourName(JohnSmith());
            PredictionModel prediction = Globals.PredictionModel;

            Assert.Equal("8", prediction.Expression);
            Assert.Equal("6", prediction.Aspiration);
            Assert.Equal("11", prediction.PersonalityNumber);
            Assert.Equal("2", prediction.MinorExp);
            Assert.Equal("J", prediction.CornerStone);
            Assert.Equal("N", prediction.CapStone);
            Assert.Equal("8", prediction.RotionalThought);
            Assert.Equal("2", prediction.BalanceNumber);
            Assert.Equal("7", prediction.SubconciousSelf);
            Assert.Equal("1,8", prediction.HiddenPassion);
        }

        [Fact]
        public void SetYourName_MiddleInitialCountsInBalance_AndAVowellessNickNameGivesZero()
        {
            NumerologyModel.NumerologyData person = JohnSmith();
            person.MiddleName = "PauL";
            person.FullName = "JoHN PauL SMiTH";
            person.NickName = "Ty";
            NumerologyCls.SetYourName(person);

            // The middle initial P is 7, so J, P and S give 1+7+1 = 9. Ty has no a, e, i, o or u,
            // so its vowel sum is 0, and T plus Y is 2+7 = 9.
            Assert.Equal("9", Globals.PredictionModel.BalanceNumber);
            Assert.Equal("0", Globals.PredictionModel.MinorAsp);
            Assert.Equal("9", Globals.PredictionModel.MinorPersonality);
        }

        [Fact]
        public void SetBirthDay_PinnaclesAddAndChallengesSubtractTheDateDigits()
        {
            NumerologyModel.NumerologyData person = JohnSmith();
            person.DateOfBirth = "27 Feb 2009";
            NumerologyCls.SetBirthDay(person);
            PredictionModel prediction = Globals.PredictionModel;

            // The date's digits total 2+7+2+2+0+0+9 = 22, which is kept. The periods are the month
            // 2, the day 27 as 9 and the year 2009 as 11.
            Assert.Equal("22", prediction.LifePathNumber);
            Assert.Equal("3", prediction.MaturityNumber);
            Assert.Equal("9", prediction.BirthdayNumber);
            Assert.Equal((1 + (27 + 2 + DateTime.Now.Year - 1) % 9).ToString(), prediction.PersonalYearNumber);
            // Pinnacles take the year as 2: 2+9 = 11, 9+2 = 11, 11+11 = 22 and 2+2 = 4. Challenges
            // are the differences 9-2 = 7, 9-2 = 7, 7-7 = 0 and 2-2 = 0.
            Assert.Equal(new[] { "2", "9", "11" }, new[] { prediction.EarlyYear, prediction.ProductiveYear, prediction.LaterYear });
            Assert.Equal(new[] { "11", "11", "22", "4" }, new[] { prediction.FirstPinnacle, prediction.SecondPinnacle, prediction.ThirdPinnacle, prediction.FourthPinnacle });
            Assert.Equal(new[] { "7", "7", "0", "0" }, new[] { prediction.FirstChallenge, prediction.SecondChallenge, prediction.ThirdChallenge, prediction.FourthChallenge });
            Assert.Equal(32, NumerologyCls.GetPinnacle(new DateTime(2009, 2, 27))["PinnacleAge"]);
            Assert.Equal(59, NumerologyCls.GetLifePathPeriodAge(new DateTime(2009, 2, 27))["third"]);
        }

        [Fact]
        public void SetChart_BridgesAreDifferencesOfOneDigitNumbers()
        {
            NumerologyCls.SetChart(JohnSmith());
            PredictionModel prediction = Globals.PredictionModel;

            // Each bridge is a difference after reduction to one digit. Life path 9 and expression
            // 8 give 1, and aspiration 6 and expression 8 give 2. Aspiration 6 and personality 11,
            // taken as 2, give 4; personality 2 and expression 8 give 6.
            Assert.Equal("1", prediction.BridgeLPE);
            Assert.Equal("2", prediction.BridgeAE);
            Assert.Equal("4", prediction.BridgeAP);
            Assert.Equal("6", prediction.BridgePE);
        }

        [Fact]
        public void SetYourCharts_LettersLastAsManyYearsAsTheirValue()
        {
            List<Transits> rows = NumerologyCls.SetYourCharts(JohnSmith());

            // One row per year from 1985 to nine years past the current one.
            Assert.Equal(DateTime.Now.Year + 9 - 1985 + 1, rows.Count);
            Assert.Equal((DateTime.Now.Year + 9).ToString(), rows.Last().Year);

            Transits birth = rows[0];
            Assert.Equal(new[] { "1985", "0", "J", "", "S", "2", "2", "9" },
                new[] { birth.Year, birth.Age, birth.First, birth.Middle, birth.Last, birth.TransitsValue, birth.Essences, birth.PYear });
            Transits second = rows[1];
            Assert.Equal(new[] { "O", "M", "10", "1", "1" },
                new[] { second.First, second.Last, second.TransitsValue, second.Essences, second.PYear });
            Transits fifth = rows[5];
            Assert.Equal(new[] { "1990", "5", "O", "I", "15", "6", "5" },
                new[] { fifth.Year, fifth.Age, fifth.First, fifth.Last, fifth.TransitsValue, fifth.Essences, fifth.PYear });
            Assert.Equal("H", rows[7].First);
            Assert.Equal("J", rows[20].First);
        }
    }
}
