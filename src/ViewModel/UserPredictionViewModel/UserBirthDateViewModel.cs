/*
 * Fills the birth-date prediction screen. The constructor reads the user from
 * Globals.CurrentUserModel and the computed values from Globals.PredictionModel, so both must be
 * set before construction. Load sets the core-number labels, and Load2 sets the life-cycle,
 * pinnacle and challenge labels and age ranges. Each tappable Frame or Grid gets a ClassId of the
 * form "category,value,image". FrameCommand and GridCommand split that ClassId and pass the three
 * parts to AddtoRTF, which looks up the prediction text and pushes a PredictionView.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Screens;
using System;
using Xamarin.Forms;

namespace NumerologyExplorer.ViewModel.UserPredictionViewModel
{
    public class UserBirthDateViewModel : BaseViewModel
    {
        #region<Declaration>
        /// <summary>
        /// AddtoRTF pushes pages on this, so it must be set before any command runs.
        /// </summary>
        public INavigation Navigation { get; set; }


        /// <summary>
        /// Created by the GridCommand getter on first read and reused afterwards, so every binding
        /// shares one Command instance.
        /// </summary>
        private Command<object> _gridCommand;
        /// <summary>
        /// Created the same way by the FrameCommand getter.
        /// </summary>
        private Command<object> _frameCommand;

        /// <summary>
        /// Backing fields start as empty strings, so bound labels show nothing rather than null
        /// before Load and Load2 run.
        /// </summary>
        private string _lblDOB = string.Empty;
        private string _lblBirthDayP = string.Empty;
        private string _lblEccentricityN = string.Empty;
        private string _lblLifePN = string.Empty;
        private string _lblMaturiyN = string.Empty;
        private string _lblBirthdayN = string.Empty;
        private string _lblPersonalYearN = string.Empty;
        private string _lblCycle1AgesValue = string.Empty;
        private string _lblCycle2AgesValue = string.Empty;
        private string _lblCycle3AgesValue = string.Empty;
        private string _lblCycle1Ages = string.Empty;
        private string _lblCycle2Ages = string.Empty;
        private string _lblCycle3Ages = string.Empty;
        private string _lblAges1 = string.Empty;
        private string _lblPinnacles1 = string.Empty;
        private string _lblChallenges1 = string.Empty;
        private string _lblAges2 = string.Empty;
        private string _lblPinnacles2 = string.Empty;
        private string _lblChallenges2 = string.Empty;
        private string _lblAges3 = string.Empty;
        private string _lblPinnacles3 = string.Empty;
        private string _lblChallenges3 = string.Empty;
        private string _lblAges4 = string.Empty;
        private string _lblPinnacles4 = string.Empty;
        private string _lblChallenges4 = string.Empty;

        /// <summary>
        /// These Frame and Grid instances exist from construction, so Load and Load2 can set their
        /// ClassId at once. The ClassId is the lookup key the commands read.
        /// </summary>
        private Frame _frameLifePN = new Frame();
        private Frame _frameMaturiyN = new Frame();
        private Frame _frameBirthdayN = new Frame();
        private Frame _framePersonalYearN = new Frame();

        private Grid _gridCycle1AgesValue = new Grid();
        private Grid _gridCycle2AgesValue = new Grid();
        private Grid _gridCycle3AgesValue = new Grid();

        private Grid _gridPinnacles1 = new Grid();
        private Grid _gridPinnacles2 = new Grid();
        private Grid _gridPinnacles3 = new Grid();
        private Grid _gridPinnacles4 = new Grid();
        private Grid _gridChallenges1 = new Grid();
        private Grid _gridChallenges2 = new Grid();
        private Grid _gridChallenges3 = new Grid();
        private Grid _gridChallenges4 = new Grid();
        #endregion

        /// <summary>
        /// Everything is filled at construction. Load and Load2 set separate values and are public,
        /// so either can be called again to refresh after the globals change.
        /// </summary>
        public UserBirthDateViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
            Load(Globals.CurrentUserModel);
            Load2();
        }
        /// <summary>
        /// Only LblDOB, LblEccentricityN, LblBirthDayP, LblLifePN and LblMaturiyN come from the
        /// numerologyModel argument. The ClassIds and the birthday and personal-year labels come
        /// from Globals.PredictionModel, so passing a model other than the current user mixes two
        /// sources.
        /// </summary>
        public void Load(NumerologyModel.NumerologyData numerologyModel)
        {

            // ClassId layout is category, value and image name, separated by commas. The commands
            // read exactly parts 0 to 2, so the value must contain no comma, or the parts shift.
            // For a LifePathNumber of 7 the id is "LifePath,7,LifePath".
            FrameLifePN.ClassId = "LifePath," + Globals.PredictionModel.LifePathNumber + ",LifePath";
            FrameMaturiyN.ClassId = "Maturity," + Globals.PredictionModel.MaturityNumber + ",Maturity";
            FrameBirthdayN.ClassId = "BirthdayNum," + Globals.PredictionModel.BirthdayNumber + ",BirthdayNum";
            FramePersonalYearN.ClassId = "PersonalYear," + Globals.PredictionModel.PersonalYearNumber+ "," + "PersonalYear";

            // Day and month are zero-padded, so a birth date of 7 March 1990 gives 07/03/1990. The
            // "/" in a .NET custom format is the current culture's date separator, so some
            // cultures show another character.
            LblDOB = Convert.ToDateTime(numerologyModel.DateOfBirth).ToString("dd/MM/yyyy");
            // Adds the first name's value to GetNumerologyNum of the day of the month, then passes
            // that sum through GetNumerologyNum again. For a birth on the 23rd, the day part is
            // GetNumerologyNum(23).
            LblEccentricityN = Convert.ToString(NumerologyCls.GetNumerologyNum(NumerologyCls.GetNameValue(numerologyModel.FirstName) + NumerologyCls.GetNumerologyNum(Convert.ToDateTime(numerologyModel.DateOfBirth).Day)));
            // Convert.ToString turns the GetBirthdayPresent result into label text.
            LblBirthDayP = Convert.ToString(NumerologyCls.GetBirthdayPresent(Convert.ToDateTime(numerologyModel.DateOfBirth)));

            // The life path number is computed here from the date of birth, while the frame's
            // ClassId above uses the stored PredictionModel.LifePathNumber.
            LblLifePN = NumerologyCls.GetLifePathNum(Convert.ToDateTime(numerologyModel.DateOfBirth)).ToString();
            // Maturity is GetNumerologyNum of the life path number plus the expression number of
            // FullName. It is computed here rather than taken from PredictionModel.MaturityNumber,
            // which the ClassId uses.
            LblMaturiyN = NumerologyCls.GetNumerologyNum(NumerologyCls.GetLifePathNum(Convert.ToDateTime(numerologyModel.DateOfBirth)) + NumerologyCls.GetExpressionNum(numerologyModel.FullName)).ToString();
            // These two labels are copied straight from PredictionModel, so they match the values
            // in their frame ClassIds.
            LblBirthdayN = Globals.PredictionModel.BirthdayNumber;
            LblPersonalYearN = Globals.PredictionModel.PersonalYearNumber;
        }
        /// <summary>
        /// Reads only the globals, not a passed model. The cycle, pinnacle and challenge values
        /// come from PredictionModel, and the age bands are derived from
        /// Globals.CurrentUserModel.DateOfBirth.
        /// </summary>
        public void Load2()
        {
            GridCycle1AgesValue.ClassId = "LifeCycle1," + Globals.PredictionModel.EarlyYear + ",LifeCycle1";
            GridCycle2AgesValue.ClassId = "LifeCycle2," + Globals.PredictionModel.ProductiveYear + ",LifeCycle2";
            GridCycle3AgesValue.ClassId = "LifeCycle3," + Globals.PredictionModel.LaterYear + ",LifeCycle3";


            GridPinnacles1.ClassId = "Pinnacles1," + Globals.PredictionModel.FirstPinnacle + ",Pinnacles1";
            GridPinnacles2.ClassId = "Pinnacles2," + Globals.PredictionModel.SecondPinnacle + ",Pinnacles2";
            GridPinnacles3.ClassId = "Pinnacles3," + Globals.PredictionModel.ThirdPinnacle + ",Pinnacles3";
            GridPinnacles4.ClassId = "Pinnacles4," + Globals.PredictionModel.FourthPinnacle + ",Pinnacles4";
            // All four challenge grids share the category "Challenges", so every tap looks up the
            // same group. Only the value and the image name (Challenges1 to Challenges4) differ.
            GridChallenges1.ClassId = "Challenges," + Globals.PredictionModel.FirstChallenge + ",Challenges1";
            GridChallenges2.ClassId = "Challenges," + Globals.PredictionModel.SecondChallenge + ",Challenges2";
            GridChallenges3.ClassId = "Challenges," + Globals.PredictionModel.ThirdChallenge + ",Challenges3";
            GridChallenges4.ClassId = "Challenges," + Globals.PredictionModel.FourthChallenge + ",Challenges4";

            // Life-cycle bands come from the "second" and "third" entries of GetLifePathPeriodAge.
            // Cycle 1 runs from 0 to second, cycle 2 from second to third, and cycle 3 from third
            // with an open end shown as "**". The result is fetched again for each read, so the
            // assignment order does not matter.
            LblCycle1Ages = "0 - " + NumerologyCls.GetLifePathPeriodAge(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["second"];
            LblCycle3Ages = NumerologyCls.GetLifePathPeriodAge(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["third"] + " - **";
            LblCycle2Ages = NumerologyCls.GetLifePathPeriodAge(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["second"] + " - " + NumerologyCls.GetLifePathPeriodAge(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["third"];


            // These are the same PredictionModel fields placed in the grid ClassIds above, so the
            // label and the tap lookup agree.
            LblCycle1AgesValue = Globals.PredictionModel.EarlyYear;
            LblCycle2AgesValue = Globals.PredictionModel.ProductiveYear;
            LblCycle3AgesValue = Globals.PredictionModel.LaterYear;

            // Pinnacle bands step by nine years from PinnacleAge (P): 0 to P, P to P+9, P+9 to
            // P+18, and P+18 to P+27. With a numeric PinnacleAge of 30 they read "0 - 30", "30 -
            // 39", "39 - 48" and "48 - 57". The parentheses make each addition happen before
            // joining to the string; without them the 9 would be appended as text.
            LblAges1 = "0 - " + NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"];
            LblAges2 = NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"] + " - " + (NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"] + 9);
            LblAges3 = (NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"] + 9) + " - " + (NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"] + 18);
            LblAges4 = (NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"] + 18) + " - " + (NumerologyCls.GetPinnacle(Convert.ToDateTime(Globals.CurrentUserModel.DateOfBirth))["PinnacleAge"] + 27);

            // Pinnacle and challenge labels mirror the values in the matching grid ClassIds.
            LblPinnacles1 = Globals.PredictionModel.FirstPinnacle;
            LblPinnacles2 = Globals.PredictionModel.SecondPinnacle;
            LblPinnacles3 = Globals.PredictionModel.ThirdPinnacle;
            LblPinnacles4 = Globals.PredictionModel.FourthPinnacle;
            LblChallenges1 = Globals.PredictionModel.FirstChallenge;
            LblChallenges2 = Globals.PredictionModel.SecondChallenge;
            LblChallenges3 = Globals.PredictionModel.ThirdChallenge;
            LblChallenges4 = Globals.PredictionModel.FourthChallenge;
        }
        #region<Commands>

        /// <summary>
        /// Expects the tapped Frame as the command parameter. "as Frame" yields null for any other
        /// type, and reading ClassId then throws. A Frame whose ClassId Load never set fails at the
        /// split or at the index read.
        /// </summary>
        public Command<object> FrameCommand
        {
            get
            {
                // The command is built on the first get and cached in _frameCommand, so later gets
                // return the same instance.
                return _frameCommand ?? (_frameCommand = new Command<object>((object sender) =>
                {
                    var SelectedFrame = (sender as Frame);
                    var _values = SelectedFrame.ClassId.Split(',');
                    AddtoRTF(_values[0], _values[1],_values[2]);
                }));
            }
        }
        /// <summary>
        /// Same flow as FrameCommand, but for the life-cycle, pinnacle and challenge grids whose
        /// ClassIds Load2 sets.
        /// </summary>
        public Command<object> GridCommand
        {
            get
            {
                return _gridCommand ?? (_gridCommand = new Command<object>((object sender) =>
                {
                    var SelectedGrid = (sender as Grid);
                    var _values = SelectedGrid.ClassId.Split(',');
                    AddtoRTF(_values[0], _values[1], _values[2]);
                }));
            }
        }
        #endregion

        #region<CommonMethods>
        /// <summary>
        /// Category selects the prediction group, Head the entry within it, and imagesName goes to
        /// PredictionView untouched. Nothing is shown when Head is null or empty or when the lookup
        /// has no text. The group's "About" entry becomes the description if it has non-blank text;
        /// otherwise an empty string is passed.
        /// </summary>
        public void AddtoRTF(string Category, string Head, string imagesName)
        {
            // The catch only rethrows OutOfMemoryException and no other exception is caught, so
            // any failure from the lookup or navigation reaches the command caller.
            try
            {
                if (!string.IsNullOrEmpty(Head))
                {
                    var prediction = NumeroModel.GetPrediction(Category, Head);
                    if (prediction != null && !string.IsNullOrEmpty(prediction.Val))
                    {
                        var desc = NumeroModel.GetPrediction(Category, "About");
                        if (desc != null && !string.IsNullOrWhiteSpace(desc.Val))
                        {
                            // The task from PushAsync is not awaited, so this method returns
                            // before the page transition completes.
                            Navigation.PushAsync(new PredictionView(imagesName, prediction.Val, desc.Val));
                        }
                        else
                        {
                            Navigation.PushAsync(new PredictionView(imagesName, prediction.Val,""));
                        }
                    }
                }

            }
            catch (OutOfMemoryException)
            {
                throw;
            }
        }

        #endregion

        #region<ViewModels>
        /// <summary>
        /// Each property stores its value and raises PropertyChanged with a literal name. Renaming
        /// a property means updating that string too, or bound labels stop refreshing.
        /// </summary>
        public string LblDOB
        {
            get { return _lblDOB; }
            set
            {
                _lblDOB = value;
                OnPropertyChanged("LblDOB");
            }
        }
        public string LblBirthDayP
        {
            get { return _lblBirthDayP; }
            set
            {
                _lblBirthDayP = value;
                OnPropertyChanged("LblBirthDayP");
            }
        }
        public string LblEccentricityN
        {
            get { return _lblEccentricityN; }
            set
            {
                _lblEccentricityN = value;
                OnPropertyChanged("LblEccentricityN");
            }
        }
        public string LblLifePN
        {
            get { return _lblLifePN; }
            set
            {
                _lblLifePN = value;
                OnPropertyChanged("LblLifePN");
            }
        }
        public string LblMaturiyN
        {
            get { return _lblMaturiyN; }
            set
            {
                _lblMaturiyN = value;
                OnPropertyChanged("LblMaturiyN");
            }
        }
        public string LblBirthdayN
        {
            get { return _lblBirthdayN; }
            set
            {
                _lblBirthdayN = value;
                OnPropertyChanged("LblBirthdayN");
            }
        }
        public string LblPersonalYearN
        {
            get { return _lblPersonalYearN; }
            set
            {
                _lblPersonalYearN = value;
                OnPropertyChanged("LblPersonalYearN");
            }
        }
        public string LblCycle1AgesValue
        {
            get { return _lblCycle1AgesValue; }
            set
            {
                _lblCycle1AgesValue = value;
                OnPropertyChanged("LblCycle1AgesValue");
            }
        }
        public string LblCycle2AgesValue
        {
            get { return _lblCycle2AgesValue; }
            set
            {
                _lblCycle2AgesValue = value;
                OnPropertyChanged("LblCycle2AgesValue");
            }
        }
        public string LblCycle3AgesValue
        {
            get { return _lblCycle3AgesValue; }
            set
            {
                _lblCycle3AgesValue = value;
                OnPropertyChanged("LblCycle3AgesValue");
            }
        }
        public string LblCycle1Ages
        {
            get { return _lblCycle1Ages; }
            set
            {
                _lblCycle1Ages = value;
                OnPropertyChanged("LblCycle1Ages");
            }
        }
        public string LblCycle2Ages
        {
            get { return _lblCycle2Ages; }
            set
            {
                _lblCycle2Ages = value;
                OnPropertyChanged("LblCycle2Ages");
            }
        }
        public string LblCycle3Ages
        {
            get { return _lblCycle3Ages; }
            set
            {
                _lblCycle3Ages = value;
                OnPropertyChanged("LblCycle3Ages");
            }
        }
        public string LblAges1
        {
            get { return _lblAges1; }
            set
            {
                _lblAges1 = value;
                OnPropertyChanged("LblAges1");
            }
        }
        public string LblAges2
        {
            get { return _lblAges2; }
            set
            {
                _lblAges2 = value;
                OnPropertyChanged("LblAges2");
            }
        }
        public string LblAges3
        {
            get { return _lblAges3; }
            set
            {
                _lblAges3 = value;
                OnPropertyChanged("LblAges3");
            }
        }
        public string LblAges4
        {
            get { return _lblAges4; }
            set
            {
                _lblAges4 = value;
                OnPropertyChanged("LblAges4");
            }
        }
        public string LblPinnacles1
        {
            get { return _lblPinnacles1; }
            set
            {
                _lblPinnacles1 = value;
                OnPropertyChanged("LblPinnacles1");
            }
        }
        public string LblPinnacles2
        {
            get { return _lblPinnacles2; }
            set
            {
                _lblPinnacles2 = value;
                OnPropertyChanged("LblPinnacles2");
            }
        }
        public string LblPinnacles3
        {
            get { return _lblPinnacles3; }
            set
            {
                _lblPinnacles3 = value;
                OnPropertyChanged("LblPinnacles3");
            }
        }
        public string LblPinnacles4
        {
            get { return _lblPinnacles4; }
            set
            {
                _lblPinnacles4 = value;
                OnPropertyChanged("LblPinnacles4");
            }
        }
        public string LblChallenges1
        {
            get { return _lblChallenges1; }
            set
            {
                _lblChallenges1 = value;
                OnPropertyChanged("LblChallenges1");
            }
        }
        public string LblChallenges2
        {
            get { return _lblChallenges2; }
            set
            {
                _lblChallenges2 = value;
                OnPropertyChanged("LblChallenges2");
            }
        }
        public string LblChallenges3
        {
            get { return _lblChallenges3; }
            set
            {
                _lblChallenges3 = value;
                OnPropertyChanged("LblChallenges3");
            }
        }
        public string LblChallenges4
        {
            get { return _lblChallenges4; }
            set
            {
                _lblChallenges4 = value;
                OnPropertyChanged("LblChallenges4");
            }
        }

        /// <summary>
        /// These return the same instances whose ClassId Load sets. Assigning a new Frame through a
        /// setter leaves it without a ClassId until Load runs again.
        /// </summary>
        public Frame FrameLifePN
        {
            get { return _frameLifePN; }
            set
            {
                _frameLifePN = value;
                OnPropertyChanged("FrameLifePN");
            }
        }
        public Frame FrameBirthdayN
        {
            get { return _frameBirthdayN; }
            set
            {
                _frameBirthdayN = value;
                OnPropertyChanged("FrameBirthdayN");
            }
        }
        public Frame FramePersonalYearN
        {
            get { return _framePersonalYearN; }
            set
            {
                _framePersonalYearN = value;
                OnPropertyChanged("FramePersonalYearN");
            }
        }
        public Frame FrameMaturiyN
        {
            get { return _frameMaturiyN; }
            set
            {
                _frameMaturiyN = value;
                OnPropertyChanged("FrameMaturiyN");
            }
        }

        /// <summary>
        /// Grid properties likewise carry the ClassIds set by Load2. A grid assigned later has no
        /// ClassId until Load2 runs again.
        /// </summary>
        public Grid GridCycle1AgesValue
        {
            get { return _gridCycle1AgesValue; }
            set
            {
                _gridCycle1AgesValue = value;
                OnPropertyChanged("GridCycle1AgesValue");
            }
        }
        public Grid GridCycle2AgesValue
        {
            get { return _gridCycle2AgesValue; }
            set
            {
                _gridCycle2AgesValue = value;
                OnPropertyChanged("GridCycle2AgesValue");
            }
        }
        public Grid GridCycle3AgesValue
        {
            get { return _gridCycle3AgesValue; }
            set
            {
                _gridCycle3AgesValue = value;
                OnPropertyChanged("GridCycle3AgesValue");
            }
        }
        public Grid GridPinnacles1
        {
            get { return _gridPinnacles1; }
            set
            {
                _gridPinnacles1 = value;
                OnPropertyChanged("GridPinnacles1");
            }
        }
        public Grid GridPinnacles2
        {
            get { return _gridPinnacles2; }
            set
            {
                _gridPinnacles2 = value;
                OnPropertyChanged("GridPinnacles2");
            }
        }
        public Grid GridPinnacles3
        {
            get { return _gridPinnacles3; }
            set
            {
                _gridPinnacles3 = value;
                OnPropertyChanged("GridPinnacles3");
            }
        }
        public Grid GridPinnacles4
        {
            get { return _gridPinnacles4; }
            set
            {
                _gridPinnacles4 = value;
                OnPropertyChanged("GridPinnacles4");
            }
        }
        /// <summary>
        /// GridCommand reads the challenge grids like the pinnacle grids. Their ClassIds differ
        /// only in the value and image parts.
        /// </summary>
        public Grid GridChallenges1
        {
            get { return _gridChallenges1; }
            set
            {
                _gridChallenges1 = value;
                OnPropertyChanged("GridChallenges1");
            }
        }
        public Grid GridChallenges2
        {
            get { return _gridChallenges2; }
            set
            {
                _gridChallenges2 = value;
                OnPropertyChanged("GridChallenges2");
            }
        }
        public Grid GridChallenges3
        {
            get { return _gridChallenges3; }
            set
            {
                _gridChallenges3 = value;
                OnPropertyChanged("GridChallenges3");
            }
        }
        public Grid GridChallenges4
        {
            get { return _gridChallenges4; }
            set
            {
                _gridChallenges4 = value;
                OnPropertyChanged("GridChallenges4");
            }
        }
        #endregion
    }
}
