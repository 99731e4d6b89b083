using NumerologyExplorer.Classes;
using NumerologyExplorer.CommonMethods;

namespace NumerologyExplorer.ViewModels
{
    /// <summary>
    /// The numbers of the chosen person that the chart screen adds up
    /// </summary>
    public class ProfileData
    {
        /// <summary>
        /// The day of birth reduced
        /// </summary>
        public int Day { get; set; }

        /// <summary>
        /// The month and the day of birth added and reduced
        /// </summary>
        public int Month_Day { get; set; }

        /// <summary>
        /// The number of the first name
        /// </summary>
        public int First { get; set; }

        /// <summary>
        /// The number of the middle name
        /// </summary>
        public int Middle { get; set; }
    }

    public class User
    {
        public int? Id { get; set; }
    }

    public class HoroscopeViewModel
    {
        public HoroscopeViewModel()
        {
            var person = Globals.CurrentUserModel;
            User = new User
            {
                Id = person == null || person.Id == 0 ? (int?)null : person.Id
            };
        }

        public ProfileData ProfileData { get; set; }

        /// <summary>
        /// The chosen person; its Id is null when nobody is chosen
        /// </summary>
        public User User { get; private set; }

        /// <summary>
        /// The essence a day number gives to the life path: the day reduced to one digit
        /// </summary>
        public int GetLifePathEssences(int day)
        {
            return FunctionExtensions.ReductionDown(day, 1);
        }
    }
}
