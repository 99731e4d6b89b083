/*
 * Computes numerology numbers from a person's name and birth date. SetYourName, SetBirthDay and
 * SetChart write them as strings into the shared Globals.PredictionModel, and SetYourCharts
 * returns one row per year for the transit chart. Names are cut down to their A–Z letters, each
 * worth 1 to 9 by its place in the alphabet. Sums are reduced by adding digits, either down to one
 * digit or keeping 11, 22 and 33. The birth date is parsed again from NumerologyData.DateOfBirth
 * on every call. The three Set methods each overwrite only their own fields of the shared model,
 * so they can run in any order, while SetYourCharts touches no shared state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NumerologyExplorer.Models;

namespace NumerologyExplorer.Classes
{
    public static class NumerologyCls
    {
        #region Letters and reduction

        /// <summary>
        /// The value of a letter (A=1 ... I=9, J=1 ... R=9, S=1 ... Z=8); 0 for anything else
        /// </summary>
        private static int GetLetterValue(char letter)
        {
            // Lower-case letters get the same value as capitals, and the invariant culture keeps
            // this independent of the device language.
            char upper = char.ToUpperInvariant(letter);
            // Only the 26 ASCII letters count; digits, spaces, punctuation and accented letters
            // such as É get 0.
            if (upper < 'A' || upper > 'Z')
            {
                return 0;
            }
            // The alphabet wraps every nine letters: S is 18 places after A, so 18 % 9 + 1 gives
            // 1, and Z gives 25 % 9 + 1 = 8.
            return (upper - 'A') % 9 + 1;
        }

        private static bool IsLetter(char letter)
        {
            return GetLetterValue(letter) > 0;
        }

        /// <summary>
        /// The letters A..Z of a text, upper-case, in their order
        /// </summary>
        private static List<char> GetLetters(string text)
        {
            // Null or empty text yields no letters, so every number built on it becomes 0 rather
            // than throwing.
            if (string.IsNullOrEmpty(text))
            {
                return new List<char>();
            }
            return text.Where(IsLetter).Select(char.ToUpperInvariant).ToList();
        }

        /// <summary>
        /// Sums the decimal digits of a positive number, e.g. 1990 gives 19; the callers only pass
        /// numbers above 9.
        /// </summary>
        private static int DigitSum(int number)
        {
            int sum = 0;
            while (number > 0)
            {
                sum += number % 10;
                number /= 10;
            }
            return sum;
        }

        /// <summary>
        /// Reduction to one digit (0 stays 0)
        /// </summary>
        private static int ReduceToDigit(int number)
        {
            number = Math.Abs(number);
            // Repeats until one digit is left, so 1990 goes to 19, then 10, then 1; master numbers
            // are not kept here, and 29 becomes 11 and then 2.
            while (number > 9)
            {
                number = DigitSum(number);
            }
            return number;
        }

        /// <summary>
        /// Reduction to one digit that keeps the master numbers 11, 22 and 33
        /// </summary>
        public static int GetNumerologyNum(int number)
        {
            number = Math.Abs(number);
            // Stops at 11, 22 or 33 even when a later step would go past it: 29 sums to 11 and
            // stays, while 1999 goes to 28, 10, then 1. Numbers below 10, including 0, come back
            // unchanged.
            while (number > 9 && number != 11 && number != 22 && number != 33)
            {
                number = DigitSum(number);
            }
            return number;
        }

        /// <summary>
        /// Only A, E, I, O and U count as vowels, so Y is always treated as a consonant by the
        /// aspiration and personality numbers.
        /// </summary>
        public static bool isVowel(char letter)
        {
            switch (char.ToUpperInvariant(letter))
            {
                case 'A':
                case 'E':
                case 'I':
                case 'O':
                case 'U':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A single letter gives its value, a name its reduced number; 0 when there is no letter
        /// </summary>
        public static int GetNameValue(string name)
        {
            // Same calculation as GetExpressionNum; a single letter such as "S" gives 1 and an
            // empty string gives 0, which the balance and transit sums rely on.
            return GetNumerologyNum(GetLetters(name).Sum(GetLetterValue));
        }

        public static int GetExpressionNum(string fullName)
        {
            return GetNumerologyNum(GetLetters(fullName).Sum(GetLetterValue));
        }

        private static int GetAspirationNum(string name)
        {
            // Only the vowel letters are summed, with master numbers kept; a name with no vowels
            // gives 0.
            return GetNumerologyNum(GetLetters(name).Where(isVowel).Sum(GetLetterValue));
        }

        private static int GetPersonalityNum(string name)
        {
            // The counterpart of the aspiration number: only the consonants, Y included, are
            // summed.
            return GetNumerologyNum(GetLetters(name).Where(c => !isVowel(c)).Sum(GetLetterValue));
        }

        #endregion

        #region Birth date

        private static DateTime GetBirthDate(NumerologyModel.NumerologyData numerologyData)
        {
            DateTime birthDate;
            // First tries the stored form, such as "5 Mar 1990", in the invariant culture, so
            // English month abbreviations parse on any device.
            if (DateTime.TryParseExact(numerologyData.DateOfBirth, "d MMM yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthDate))
            {
                return birthDate;
            }
            // Any other form is read with the current culture; text that is still not a date
            // throws a FormatException, which stops the calling method.
            return Convert.ToDateTime(numerologyData.DateOfBirth);
        }

        public static int GetLifePathNum(DateTime birthDate)
        {
            // Month, day and year are each reduced with masters kept before the final reduction:
            // 29 Nov 1990 gives 11 + 11 + 1 = 23, then 5.
            return GetNumerologyNum(GetNumerologyNum(birthDate.Month) + GetNumerologyNum(birthDate.Day) + GetNumerologyNum(birthDate.Year));
        }

        /// <summary>
        /// The birthday gift: the day of birth reduced to one digit
        /// </summary>
        public static int GetBirthdayPresent(DateTime birthDate)
        {
            // Masters are not kept here: day 29 gives 11 and then 2.
            return ReduceToDigit(birthDate.Day);
        }

        private static int GetPersonalYearNum(DateTime birthDate, int year)
        {
            // Each part is cut to one digit without masters, and then so is the sum: day 5, month
            // 3 and year 2024 (8) give 16, then 7. The result is always 1 to 9.
            return ReduceToDigit(ReduceToDigit(birthDate.Day) + ReduceToDigit(birthDate.Month) + ReduceToDigit(year));
        }

        /// <summary>
        /// The end of the first pinnacle: 36 minus the life path reduced to one digit
        /// </summary>
        private static int GetFirstPeriodEnd(DateTime birthDate)
        {
            // A master life path counts as its single digit, so 11 gives 36 - 2 = 34; as the
            // reduced life path is 1 to 9, the result lies between 27 and 35.
            return 36 - ReduceToDigit(GetLifePathNum(birthDate));
        }

        /// <summary>
        /// The ages at which the second and the third life cycles begin
        /// </summary>
        public static Dictionary<string, int> GetLifePathPeriodAge(DateTime birthDate)
        {
            int second = GetFirstPeriodEnd(birthDate);
            // The third cycle always starts 27 years after the second: a life path of 5 gives 31
            // and 58.
            return new Dictionary<string, int>
            {
                { "second", second },
                { "third", second + 27 }
            };
        }

        public static Dictionary<string, int> GetPinnacle(DateTime birthDate)
        {
            // PinnacleAge is the same age as "second" in GetLifePathPeriodAge.
            return new Dictionary<string, int>
            {
                { "PinnacleAge", GetFirstPeriodEnd(birthDate) }
            };
        }

        #endregion

        #region Predictions

        private static string GetFullName(NumerologyModel.NumerologyData numerologyData)
        {
            // A stored full name wins; otherwise the first, middle and last names that are not
            // blank are joined with single spaces, so a missing middle name leaves no double
            // space.
            if (!string.IsNullOrWhiteSpace(numerologyData.FullName))
            {
                return numerologyData.FullName;
            }
            return string.Join(" ", new[] { numerologyData.FirstName, numerologyData.MiddleName, numerologyData.LastName }
                .Where(name => !string.IsNullOrWhiteSpace(name)));
        }

        private static string GetNickName(NumerologyModel.NumerologyData numerologyData)
        {
            return string.IsNullOrWhiteSpace(numerologyData.NickName) ? numerologyData.FirstName : numerologyData.NickName;
        }

        private static string GetInitialValue(string name, bool last)
        {
            List<char> letters = GetLetters(name);
            // A name with no A–Z letters, including a null name, gives an empty string, which
            // GetNameValue later turns into 0.
            if (letters.Count == 0)
            {
                return "";
            }
            return (last ? letters[letters.Count - 1] : letters[0]).ToString();
        }

        /// <summary>
        /// The difference of two numbers reduced to one digit; empty when one of them has no letters behind it
        /// </summary>
        private static string GetBridge(int first, int second)
        {
            int a = ReduceToDigit(first);
            int b = ReduceToDigit(second);
            // 0 only comes from a number built on no letters, so the bridge stays blank instead of
            // showing the other number unchanged.
            if (a == 0 || b == 0)
            {
                return "";
            }
            // Always 0 to 8: an aspiration of 11 and an expression of 7 reduce to 2 and 7 and give
            // 5.
            return Math.Abs(a - b).ToString();
        }

        /// <summary>
        /// The numbers of the name
        /// </summary>
        public static void SetYourName(NumerologyModel.NumerologyData numerologyData)
        {
            // All three Set methods write into this one shared model, so a later call for another
            // person overwrites these fields.
            PredictionModel prediction = Globals.PredictionModel;
            string fullName = GetFullName(numerologyData);
            string nickName = GetNickName(numerologyData);

            // Each full-name number is paired with the same number for the nickname, which
            // GetNickName replaces with the first name when it is empty.
            prediction.Expression = GetExpressionNum(fullName).ToString();
            prediction.MinorExp = GetExpressionNum(nickName).ToString();
            prediction.Aspiration = GetAspirationNum(fullName).ToString();
            prediction.MinorAsp = GetAspirationNum(nickName).ToString();
            prediction.PersonalityNumber = GetPersonalityNum(fullName).ToString();
            prediction.MinorPersonality = GetPersonalityNum(nickName).ToString();
            // Cornerstone and capstone are the first and last letters of the first name only, not
            // of the full name.
            prediction.CornerStone = GetInitialValue(numerologyData.FirstName, false);
            prediction.CapStone = GetInitialValue(numerologyData.FirstName, true);

            // The birth date is parsed only after the fields above are set, so if parsing throws,
            // those fields already hold the new person's values while the ones below keep the old
            // ones.
            int day = GetBirthDate(numerologyData).Day;
            // The first name's value plus the raw day, reduced without masters: a value of 6 and
            // day 29 give 35, then 8.
            prediction.RotionalThought = ReduceToDigit(GetNameValue(numerologyData.FirstName) + day).ToString();

            // One value per initial of the first, middle and last names; a missing name adds 0, so
            // two initials still give a result.
            int initials = GetNameValue(GetInitialValue(numerologyData.FirstName, false))
                + GetNameValue(GetInitialValue(numerologyData.MiddleName, false))
                + GetNameValue(GetInitialValue(numerologyData.LastName, false));
            prediction.BalanceNumber = ReduceToDigit(initials).ToString();

            List<int> values = GetLetters(fullName).Select(GetLetterValue).ToList();
            // Counts how many of the nine values 1 to 9 occur among the letters, so the result
            // ranges from 0 to 9.
            prediction.SubconciousSelf = values.Distinct().Count().ToString();
            // An empty name has no most frequent value, and Max would throw on an empty sequence.
            if (values.Count == 0)
            {
                prediction.HiddenPassion = "";
            }
            else
            {
                var counts = values.GroupBy(value => value).ToList();
                int most = counts.Max(group => group.Count());
                // All values tied for most frequent are listed in ascending order: ANNA has two 1s
                // and two 5s and gives "1,5".
                prediction.HiddenPassion = string.Join(",", counts.Where(group => group.Count() == most)
                    .Select(group => group.Key).OrderBy(value => value));
            }
        }

        /// <summary>
        /// The numbers of the birth date
        /// </summary>
        public static void SetBirthDay(NumerologyModel.NumerologyData numerologyData)
        {
            PredictionModel prediction = Globals.PredictionModel;
            DateTime birthDate = GetBirthDate(numerologyData);
            int lifePath = GetLifePathNum(birthDate);

            prediction.LifePathNumber = lifePath.ToString();
            prediction.MaturityNumber = GetNumerologyNum(lifePath + GetExpressionNum(GetFullName(numerologyData))).ToString();
            prediction.BirthdayNumber = GetNumerologyNum(birthDate.Day).ToString();
            // Depends on the current calendar year, so the same person gets a different value once
            // the year changes.
            prediction.PersonalYearNumber = GetPersonalYearNum(birthDate, DateTime.Now.Year).ToString();

            prediction.EarlyYear = GetNumerologyNum(birthDate.Month).ToString();
            prediction.ProductiveYear = GetNumerologyNum(birthDate.Day).ToString();
            prediction.LaterYear = GetNumerologyNum(birthDate.Year).ToString();

            // Pinnacles and challenges start from single digits without masters; 29 Nov 1990 gives
            // month 2, day 2 and year 1.
            int month = ReduceToDigit(birthDate.Month);
            int day = ReduceToDigit(birthDate.Day);
            int year = ReduceToDigit(birthDate.Year);

            // The sums keep masters, so month 2 and day 9 give 11; with 2, 2 and 1 the four
            // pinnacles are 4, 3, 7 and 3.
            int firstPinnacle = GetNumerologyNum(month + day);
            int secondPinnacle = GetNumerologyNum(day + year);
            prediction.FirstPinnacle = firstPinnacle.ToString();
            prediction.SecondPinnacle = secondPinnacle.ToString();
            prediction.ThirdPinnacle = GetNumerologyNum(firstPinnacle + secondPinnacle).ToString();
            prediction.FourthPinnacle = GetNumerologyNum(month + year).ToString();

            // Challenges are unsigned differences of single digits, so each lies between 0 and 8;
            // 2, 2 and 1 give 0, 1, 1 and 1.
            int firstChallenge = Math.Abs(month - day);
            int secondChallenge = Math.Abs(day - year);
            prediction.FirstChallenge = firstChallenge.ToString();
            prediction.SecondChallenge = secondChallenge.ToString();
            prediction.ThirdChallenge = Math.Abs(firstChallenge - secondChallenge).ToString();
            prediction.FourthChallenge = Math.Abs(month - year).ToString();
        }

        /// <summary>
        /// The bridges between the numbers of the name and of the birth date
        /// </summary>
        public static void SetChart(NumerologyModel.NumerologyData numerologyData)
        {
            PredictionModel prediction = Globals.PredictionModel;
            string fullName = GetFullName(numerologyData);
            int lifePath = GetLifePathNum(GetBirthDate(numerologyData));
            int expression = GetExpressionNum(fullName);
            int aspiration = GetAspirationNum(fullName);
            int personality = GetPersonalityNum(fullName);

            // Uses the same full-name and life-path numbers as SetYourName and SetBirthDay,
            // recomputed here rather than read back from the model, so the call order does not
            // matter.
            prediction.BridgeLPE = GetBridge(lifePath, expression);
            prediction.BridgeAE = GetBridge(aspiration, expression);
            prediction.BridgeAP = GetBridge(aspiration, personality);
            prediction.BridgePE = GetBridge(personality, expression);
        }

        #endregion

        #region Transits

        /// <summary>
        /// The letter of a name that is in transit at an age: each letter lasts as many years as its value
        /// </summary>
        private static string GetTransitLetter(string name, int age)
        {
            List<char> letters = GetLetters(name);
            if (letters.Count == 0)
            {
                return "";
            }
            // The letters repeat as a cycle as long as their total value, so the age is taken
            // modulo that total; there is at least one letter here, so the total is at least 1.
            int position = age % letters.Sum(GetLetterValue);
            foreach (char letter in letters)
            {
                // Walks the letters, subtracting each value until the position drops below 0: ANN
                // (1, 5, 5) at age 3 gives N, since 3 - 1 - 5 is negative.
                position -= GetLetterValue(letter);
                if (position < 0)
                {
                    return letter.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// One row per year of life, from the birth year to nine years past the current year
        /// </summary>
        public static List<Transits> SetYourCharts(NumerologyModel.NumerologyData numerologyData)
        {
            DateTime birthDate = GetBirthDate(numerologyData);
            List<Transits> transits = new List<Transits>();
            // Covers the birth year through nine years after the current one; a birth year later
            // than that gives an empty list.
            for (int year = birthDate.Year; year <= DateTime.Now.Year + 9; year++)
            {
                // Age is counted by calendar year alone, so the birth year's row has age 0
                // whatever the birth month.
                int age = year - birthDate.Year;
                string first = GetTransitLetter(numerologyData.FirstName, age);
                string middle = GetTransitLetter(numerologyData.MiddleName, age);
                string last = GetTransitLetter(numerologyData.LastName, age);
                // A name without letters contributes an empty letter and so 0; Essences then
                // reduces this sum without masters.
                int value = GetNameValue(first) + GetNameValue(middle) + GetNameValue(last);
                transits.Add(new Transits
                {
                    Year = year.ToString(),
                    Age = age.ToString(),
                    First = first,
                    Middle = middle,
                    Last = last,
                    TransitsValue = value.ToString(),
                    Essences = ReduceToDigit(value).ToString(),
                    PYear = GetPersonalYearNum(birthDate, year).ToString()
                });
            }
            return transits;
        }

        #endregion
    }
}
