/*
 * Builds the ProfileData for the person in Globals.CurrentUserModel: the name values of the first
 * and middle names, and, from the birth date, the reduced day and the reduced sum of month and
 * day.
 */
using System;
using System.Globalization;
using NumerologyExplorer.Classes;
using NumerologyExplorer.ViewModels;

namespace NumerologyExplorer.CommonMethods
{
    public class Library
    {
        /// <summary>
        /// The profile numbers of the chosen person (all 0 when nobody is chosen)
        /// </summary>
        public ProfileData SelectUserProfile()
        {
            var profile = new ProfileData();
            var person = Globals.CurrentUserModel;
            if (person == null)
            {
                return profile;
            }

            profile.First = NumerologyCls.GetNameValue(person.FirstName);
            profile.Middle = NumerologyCls.GetNameValue(person.MiddleName);

            DateTime birthDate;
            // The exact invariant format is tried first, for example "7 Mar 1990". If it fails, a
            // parse in the current culture is tried. If both fail, Day and Month_Day stay 0 while
            // the name values remain set.
            if (DateTime.TryParseExact(person.DateOfBirth, "d MMM yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthDate)
                || DateTime.TryParse(person.DateOfBirth, out birthDate))
            {
                profile.Day = NumerologyCls.GetNumerologyNum(birthDate.Day);
                // The month is reduced first and then added to the already reduced day, and that
                // sum is reduced again.
                profile.Month_Day = NumerologyCls.GetNumerologyNum(NumerologyCls.GetNumerologyNum(birthDate.Month) + profile.Day);
            }
            return profile;
        }
    }
}
