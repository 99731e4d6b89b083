/*
 * Builds the name-based numerology page state for the current user. The constructor stores the
 * navigation object, then loads values from the shared Globals.CurrentUserModel and
 * Globals.PredictionModel into bindable properties, and each setter raises a property-change
 * notification. Next to each displayed number, Load2 writes a "Category,Value,Category" string
 * into the ClassId of a matching Frame or Label property. When FrameCommand or LabelCommand runs
 * with one of those controls as its parameter, it splits that ClassId and passes the parts to
 * AddtoRTF, which looks up the prediction text and pushes a PredictionView. Both globals must be
 * populated before this view model is constructed, since nothing here checks them for null.
 */
using FFImageLoading.Transformations;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using static NumerologyExplorer.Models.NumerologyModel;
using NumerologyExplorer.ViewModel.UserPredictionViewModel;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NumerologyExplorer.ViewModel.UserPredictionViewModel
{
    public class UserNameViewModel : BaseViewModel
    {
        List<VowelsModel> VowelModels;
        string Name = "";
        VowelsModel VowelModel { get; set; }
        public UserNameViewModel(INavigation navigation)
        {
            // Navigation is assigned first because AddtoRTF, reached through the commands, pushes
            // pages with it.
            Navigation = navigation;
            // Load fills the name labels and Load2 fills the prediction numbers and the ClassId
            // strings that the commands later parse, so both must finish before any command fires.
            Load(Globals.CurrentUserModel);
            Load2();
        }
        /// <summary>
        /// Copies the display names and turns each name part's NumerologyCls.GetNameValue result
        /// into text. LblFullNameNum is computed from FirstName, not from FullName, so it shows the
        /// first name's value.
        /// </summary>
        public void Load(NumerologyData numerologyModel)
        {
            LblFullName = numerologyModel.FullName;
            LblNickName = numerologyModel.NickName;
            LblFullNameNum = NumerologyCls.GetNameValue(numerologyModel.FirstName).ToString();
            LblMiddleNameNum = NumerologyCls.GetNameValue(numerologyModel.MiddleName).ToString();
            LblLastNameNum = NumerologyCls.GetNameValue(numerologyModel.LastName).ToString();
        }
        public void Load2()
        {
            // Prediction values are copied as they are stored; no calculation happens in this
            // method.
            LblExpressionNum = Globals.PredictionModel.Expression;
            // The ClassId holds category, head and image name separated by commas. The commands
            // use index 0 as the category, index 1 as the head and the last element as the image
            // name, which here repeats the category. For example, an Expression of 7 gives
            // "Expression,7,Expression".
            FrameExpressionNum.ClassId = "Expression" + "," + Globals.PredictionModel.Expression + ",Expression";
            LblMinorExp = Globals.PredictionModel.MinorExp;
            FrameMinorExp.ClassId = "MinorExp" + "," + Globals.PredictionModel.MinorExp + ",MinorExp";
            LblAspirationNum = Globals.PredictionModel.Aspiration;
            FrameAspirationNum.ClassId = "Aspiration" + "," + Globals.PredictionModel.Aspiration + ",Aspiration";
            LblMinorAsp = Globals.PredictionModel.MinorAsp;
            FrameMinorAsp.ClassId = "MinorAsp" + "," + Globals.PredictionModel.MinorAsp + ",MinorAsp";
            LblPersonalityNum = Globals.PredictionModel.PersonalityNumber;
            FramePersonalityNum.ClassId = "Personality" + "," + Globals.PredictionModel.PersonalityNumber + ",Personality";
            LblMinorPrsn = Globals.PredictionModel.MinorPersonality;
            FrameMinorPrsn.ClassId = "MinorPersonality" + "," + Globals.PredictionModel.MinorPersonality + ",MinorPersonality";
            // The cornerstone text takes the first character of FullName, then in parentheses the
            // value of the first character of FirstName. With FullName "John Smith" and FirstName
            // "John" it reads "J (v)", where v is GetNameValue("J"). Substring(0, 1) throws if
            // either name is empty, so both need at least one character.
            string FirstCharValue = Globals.CurrentUserModel.FullName.Substring(0, 1);
            string FirstCharnum = $"{ NumerologyCls.GetNameValue(Globals.CurrentUserModel.FirstName.Substring(0, 1))}";
            FirstCharnum = FirstCharnum + ")";
            // The ClassId carries PredictionModel.CornerStone, not the letter shown in the label,
            // so the prediction lookup uses the stored cornerstone value.
            LblCornerStone = FirstCharValue + " (" + FirstCharnum;            FrameCornerStone.ClassId = "CornerStone" + "," + Globals.PredictionModel.CornerStone + ",CornerStone";
            // The capstone uses the last character of FirstName. For "John", Length-1 is 3, so the
            // text is "n (v)" with v = GetNameValue("n"). An empty FirstName makes the start index
            // -1, and Substring throws.
            LblCapStone = Globals.CurrentUserModel.FirstName.Substring(Globals.CurrentUserModel.FirstName.Length-1, 1) + " (" + NumerologyCls.GetNameValue(Globals.CurrentUserModel.FirstName.Substring(Globals.CurrentUserModel.FirstName.Length-1, 1)).ToString() + ")";
            FrameCapStone.ClassId = "CapStone" + "," + Globals.PredictionModel.CapStone + ",CapStone";
            LblRotionalThou = Globals.PredictionModel.RotionalThought;
            // The number label and the name label both get the same ClassId, so either one opens
            // the same prediction. The category string passed to GetPrediction is
            // "RationalThought", spelled differently from the property names.
            PredictionRotionalThou.ClassId = "RationalThought" + "," + Globals.PredictionModel.RotionalThought + ",RationalThought";
            PredictionRotionalName.ClassId = "RationalThought" + "," + Globals.PredictionModel.RotionalThought + ",RationalThought";
            LblBalanceNum = Globals.PredictionModel.BalanceNumber;
            // As with rational thought, both balance-number labels share one ClassId.
            PredictionBalanceNum.ClassId = "BalanceNum" + "," + Globals.PredictionModel.BalanceNumber + ",BalanceNum";
            PredictionBalanceNumName.ClassId = "BalanceNum" + "," + Globals.PredictionModel.BalanceNumber + ",BalanceNum";
            LblSubconciousSelf = Globals.PredictionModel.SubconciousSelf;
            PredictionSubconciousSelf.ClassId = "SubconciousSelf" + "," + Globals.PredictionModel.SubconciousSelf + ",SubconciousSelf";
            PredictionSubconciousSelfName.ClassId = "SubconciousSelf" + "," + Globals.PredictionModel.SubconciousSelf + ",SubconciousSelf";
            // HiddenPassion may hold several comma-separated values. The first value goes to
            // LblHiddenPassion and the rest go to LblHiddenPassion2.
            string[] spearator = { "," };
            string hiddenPassion = Globals.PredictionModel.HiddenPassion;

            // When HiddenPassion is null, both labels keep their previous values. The ClassId
            // below is still built, as "HiddenPassion,,HiddenPassion", so its head is empty and
            // AddtoRTF does nothing for it.
            if (hiddenPassion != null)
            {

                int Count = 1;
                
                string[] strlist = hiddenPassion.Split(spearator, StringSplitOptions.None);
                // A single value such as "5" is shown as it is, with no trailing comma.
                if (strlist.Length == 1)
                {
                    LblHiddenPassion = strlist[0];

                }
                else
                {
                    // With several values such as "3,5,7", LblHiddenPassion becomes "3,". The loop
                    // then runs from index 1 to Length-1 and makes LblHiddenPassion2 "5,7,", with
                    // every remaining value followed by a comma.
                    LblHiddenPassion = strlist[0] + ",";
                    Count = 1;
                    while (Count <= strlist.Length - 1)
                    {
                        // This appends to the current LblHiddenPassion2 rather than replacing it,
                        // so the result begins from the initial empty string only on the first run
                        // of Load2.
                        LblHiddenPassion2 =LblHiddenPassion2 + strlist[Count] + ",";
                        Count++;
                    }
                }
            }
            // Because the value can itself contain commas, the command's split puts only the first
            // value at index 1; with "3,5,7" the head is "3". The image name still comes out right
            // because it is read from the last element.
            PredictionHiddenPassion.ClassId = "HiddenPassion" + "," + Globals.PredictionModel.HiddenPassion + ",HiddenPassion";
            PredictionHiddenPassionName.ClassId = "HiddenPassion" + "," + Globals.PredictionModel.HiddenPassion + ",HiddenPassion";
            
           
        }
        /// <summary>
        /// Opens the prediction page for one category and head. It does nothing when Head is empty,
        /// when GetPrediction returns null, or when the prediction's Val is empty. If the
        /// category's "About" entry is found with non-blank text, that text is passed as the
        /// reference; otherwise an empty string is passed. The PushAsync task is not awaited, so
        /// the method returns before navigation completes.
        /// </summary>
        public void AddtoRTF(string Category, string Head, string imagesName)
        {
            try
            {
                if (!string.IsNullOrEmpty(Head))
                {

                    NumeroModel.NumeroData predictionModel = NumeroModel.GetPrediction(Category, Head);
                    if (predictionModel != null)
                    {
                        if (!string.IsNullOrEmpty(predictionModel.Val))
                        {

                            var Reference = NumeroModel.GetPrediction(Category, "About");
                            if (Reference != null && !string.IsNullOrWhiteSpace(Reference.Val))
                            {
                                Navigation.PushAsync(new Views.Screens.PredictionView(imagesName, predictionModel.Val, Reference.Val));
                            }
                            else
                            {
                                Navigation.PushAsync(new Views.Screens.PredictionView(imagesName, predictionModel.Val,""));
                            }


                        }
                    }
                }             
            }
            catch (OutOfMemoryException)
            {
                // The catch only rethrows, so any exception from the lookups or the page
                // constructor reaches whoever executed the command.
                throw;
            }
        }
        /// <summary>
        /// Set by the constructor and used by AddtoRTF to push PredictionView.
        /// </summary>
        public INavigation Navigation { get; set; }
        #region Fields

        /// <summary>
        /// Every property in this region follows one pattern. A backing field defaults to an empty
        /// string or a new control, and the setter stores the value and raises OnPropertyChanged
        /// with the property's name, even when the value has not changed.
        /// </summary>
        string _lblFullName = string.Empty;
        public string LblFullName
        {
            get { return _lblFullName; }
            set
            {
                _lblFullName = value;
                OnPropertyChanged("LblFullName");
            }
        }
        string _lblNickName = string.Empty;
        public string LblNickName
        {
            get { return _lblNickName; }
            set
            {
                _lblNickName = value;
                OnPropertyChanged("LblNickName");
            }
        }
        string _lblFullNameNum = string.Empty;
        public string LblFullNameNum
        {
            get { return _lblFullNameNum; }
            set
            {
                _lblFullNameNum = value;
                OnPropertyChanged("LblFullNameNum");
            }
        }
        string _lblMiddleNameNum = string.Empty;
        public string LblMiddleNameNum
        {
            get { return _lblMiddleNameNum; }
            set
            {
                _lblMiddleNameNum = value;
                OnPropertyChanged("LblMiddleNameNum");
            }
        }
        string _lblLastNameNum = string.Empty;
        public string LblLastNameNum
        {
            get { return _lblLastNameNum; }
            set
            {
                _lblLastNameNum = value;
                OnPropertyChanged("LblLastNameNum");
            }
        }
        string _lblFirstVowel = string.Empty;
        public string LblFirstVowels
        {
            get { return _lblFirstVowel; }
            set
            {
                _lblFirstVowel = value;
                OnPropertyChanged("LblFirstVowels");
            }
        }
        string _lblIntensity = string.Empty;
        public string LblIntensity
        {
            get { return _lblIntensity; }
            set
            {
                _lblIntensity = value;
                OnPropertyChanged("LblIntensity");
            }
        }
        string _LblExpressionNum = string.Empty;
        public string LblExpressionNum
        {
            get { return _LblExpressionNum; }
            set
            {
                _LblExpressionNum = value;
                OnPropertyChanged("LblExpressionNum");
            }
        }
        /// <summary>
        /// Frames and labels start as new instances, so Load2 can assign their ClassId without null
        /// checks. A control assigned through the setter after Load2 has run does not carry that
        /// ClassId unless it is set again.
        /// </summary>
        Frame _frameExpressionNum = new Frame();
        public Frame FrameExpressionNum
        {
            get { return _frameExpressionNum; }
            set
            {
                _frameExpressionNum = value;
                OnPropertyChanged("FrameExpressionNum");
            }
        }
        #region  Minor exp
        string _lblMinorExp = string.Empty;
        public string LblMinorExp
        {
            get { return _lblMinorExp; }
            set
            {
                _lblMinorExp = value;
                OnPropertyChanged("LblMinorExp");
            }
        }
        Frame _frameMinorExp = new Frame();
        public Frame FrameMinorExp
        {
            get { return _frameMinorExp; }
            set
            {
                _frameMinorExp = value;
                OnPropertyChanged("FrameMinorExp");
            }
        }
        #endregion
        #region Aspiration
        string _lblAspirationNum = string.Empty;
        public string LblAspirationNum
        {
            get { return _lblAspirationNum; }
            set
            {
                _lblAspirationNum = value;
                OnPropertyChanged("LblAspirationNum");
            }
        }
        Frame _frameAspirationNum = new Frame();
        public Frame FrameAspirationNum
        {
            get { return _frameAspirationNum; }
            set
            {
                _frameAspirationNum = value;
                OnPropertyChanged("FrameAspirationNum");
            }
        }
        #endregion
        #region Minor Asp
        string _lblMinorAsp = string.Empty;
        public string LblMinorAsp
        {
            get { return _lblMinorAsp; }
            set
            {
                _lblMinorAsp = value;
                OnPropertyChanged("LblMinorAsp");
            }
        }

        Frame _frameMinorAsp = new Frame();
        public Frame FrameMinorAsp
        {
            get { return _frameMinorAsp; }
            set
            {
                _frameMinorAsp = value;
                OnPropertyChanged("FrameMinorAsp");
            }
        }
        #endregion

        #region Perosnality Number
        string _lblPersonalityNum = string.Empty;
        public string LblPersonalityNum
        {
            get { return _lblPersonalityNum; }
            set
            {
                _lblPersonalityNum = value;
                OnPropertyChanged("LblPersonalityNum");
            }
        }
        Frame _framePersonalityNum = new Frame();
        public Frame FramePersonalityNum
        {
            get { return _framePersonalityNum; }
            set
            {
                _framePersonalityNum = value;
                OnPropertyChanged("FramePersonalityNum");
            }
        }
        #endregion
        #region Minor prsnality
        string _lblMinorPrsn = string.Empty;
        public string LblMinorPrsn
        {
            get { return _lblMinorPrsn; }
            set
            {
                _lblMinorPrsn = value;
                OnPropertyChanged("LblMinorPrsn");
            }
        }
        Frame _frameMinorPrsn = new Frame();
        public Frame FrameMinorPrsn
        {
            get { return _frameMinorPrsn; ; }
            set
            {
                _frameMinorPrsn = value;
                OnPropertyChanged("FrameMinorPrsn");
            }
        }
        #endregion
        #region Cornerstone
        /// <summary>
        /// The cornerstone label holds a letter and its value, such as "J (v)", not the stored
        /// cornerstone number that its frame's ClassId carries.
        /// </summary>
        string _lblCornerStone = string.Empty;
        public string LblCornerStone
        {
            get { return _lblCornerStone; }
            set
            {
                _lblCornerStone = value;
                OnPropertyChanged("LblCornerStone");
            }
        }
        Frame _frameCornerStone = new Frame();
        public Frame FrameCornerStone
        {
            get { return _frameCornerStone; ; }
            set
            {
                _frameCornerStone = value;
                OnPropertyChanged("FrameCornerStone");
            }
        }
        #endregion
        #region Capstone
        /// <summary>
        /// Holds the last letter of FirstName and its value; the frame ClassId uses
        /// PredictionModel.CapStone instead.
        /// </summary>
        string _lblCapStone = string.Empty;
        public string LblCapStone
        {
            get { return _lblCapStone; }
            set
            {
                _lblCapStone = value;
                OnPropertyChanged("LblCapStone");
            }
        }
        Frame _frameCapStone = new Frame();
        public Frame FrameCapStone
        {
            get { return _frameCapStone; }
            set
            {
                _frameCapStone = value;
                OnPropertyChanged("FrameCapStone");
            }
        }
        #endregion

        #region Rotional Number
        string _lblRotionalThou = string.Empty;
        public string LblRotionalThou
        {
            get { return _lblRotionalThou; }
            set
            {
                _lblRotionalThou = value;
                OnPropertyChanged("LblRotionalThou");
            }
        }
        /// <summary>
        /// Rational thought, balance number, subconscious self and hidden passion use pairs of
        /// Labels instead of Frames. LabelCommand casts its parameter to Label, so these are the
        /// controls it can receive.
        /// </summary>
        Label _predictionRotionalThou = new Label();
        public Label PredictionRotionalThou
        {
            get { return _predictionRotionalThou; }
            set
            {
                _predictionRotionalThou = value;
                OnPropertyChanged("PredictionRotionalThou");
            }
        }
        Label _predictionRotionalName = new Label();
        public Label PredictionRotionalName
        {
            get { return _predictionRotionalName; }
            set
            {
                _predictionRotionalName = value;
                OnPropertyChanged("PredictionRotionalName");
            }
        }
        #endregion
        #region Balance Number
        string _lblBalanceNum = string.Empty;
        public string LblBalanceNum
        {
            get { return _lblBalanceNum; }
            set
            {
                _lblBalanceNum = value;
                OnPropertyChanged("LblBalanceNum");
            }
        }
        Label _predictionBalanceNum = new Label();
        public Label PredictionBalanceNum
        {
            get { return _predictionBalanceNum; }
            set
            {
                _predictionBalanceNum = value;
                OnPropertyChanged("PredictionBalanceNum");
            }
        }
        Label _predictionBalanceNumName = new Label();
        public Label PredictionBalanceNumName
        {
            get { return _predictionBalanceNumName; }
            set
            {
                _predictionBalanceNumName = value;
                OnPropertyChanged("PredictionBalanceNumName");
            }
        }
        #endregion
        #region Subconcious Self
        string _lblSubconciousSelf = string.Empty;
        public string LblSubconciousSelf
        {
            get { return _lblSubconciousSelf; }
            set
            {
                _lblSubconciousSelf = value;
                OnPropertyChanged("LblSubconciousSelf");
            }
        }
        Label _predictionSubconciousSelf = new Label();
        public Label PredictionSubconciousSelf
        {
            get { return _predictionSubconciousSelf; }
            set
            {
                _predictionSubconciousSelf = value;
                OnPropertyChanged("PredictionSubconciousSelf");
            }
        }
        Label _predictionSubconciousSelfName = new Label();
        public Label PredictionSubconciousSelfName
        {
            get { return _predictionSubconciousSelfName; }
            set
            {
                _predictionSubconciousSelfName = value;
                OnPropertyChanged("PredictionSubconciousSelfName");
            }
        }
        #endregion
        #region HiddenPassion
        string _lblHiddenPassion = string.Empty;
        public string LblHiddenPassion
        {
            get { return _lblHiddenPassion; }
            set
            {
                _lblHiddenPassion = value;
                OnPropertyChanged("LblHiddenPassion");
            }
        }
        /// <summary>
        /// Holds the second and later hidden-passion values, each followed by a comma. It is
        /// written only when HiddenPassion has more than one value.
        /// </summary>
        string _lblHiddenPassion2 = string.Empty;
        public string LblHiddenPassion2
        {
            get { return _lblHiddenPassion2; }
            set
            {
                _lblHiddenPassion2 = value;
                OnPropertyChanged("LblHiddenPassion2");
            }
        }
        Label _predictionHiddenPassion = new Label();
        public Label PredictionHiddenPassion
        {
            get { return _predictionHiddenPassion; }
            set
            {
                _predictionHiddenPassion = value;
                OnPropertyChanged("PredictionHiddenPassion");
            }
        }
        Label _predictionHiddenPassionName = new Label();
        public Label PredictionHiddenPassionName
        {
            get { return _predictionHiddenPassionName; }
            set
            {
                _predictionHiddenPassionName = value;
                OnPropertyChanged("PredictionHiddenPassionName");
            }
        }
        /// <summary>
        /// Backing fields for the commands below, which are created lazily on first access.
        /// </summary>
        Command<object> _labelCommand;
        Command<object> _frameCommand;
        #endregion
        #region Vowels
        StackLayout _vowelsList = new StackLayout();
        public StackLayout VowelsList
        {
            get { return _vowelsList; }

            set
            {
                _vowelsList = value;
                OnPropertyChanged("VowelsList");
            }
        } 
        #endregion
        #endregion

#region Commands
        /// <summary>
        /// Created on first access and cached in _frameCommand, so later bindings receive the same
        /// instance. The parameter must be a Frame whose ClassId has at least two comma-separated
        /// parts; otherwise the cast or Categories[1] throws.
        /// </summary>
        public Command<object> FrameCommand => _frameCommand ?? (_frameCommand = new Command<object>((sender) =>
        {
            string[] Categories = ((Frame)sender).ClassId.Split(new char[] { ',' });
            AddtoRTF(Categories[0], Categories[1], Categories[Categories.Length - 1]);
        }));            
        public Command<object> LabelCommand => _labelCommand ?? (_labelCommand = new Command<object>((sender) =>
        {
            // Parses the ClassId the same way as FrameCommand, but casts the parameter to Label,
            // so passing a Frame here throws InvalidCastException.
            string[] Categories = ((Label)sender).ClassId.Split(new char[] {','});
            AddtoRTF(Categories[0], Categories[1], Categories[Categories.Length - 1]);
        }));
        #endregion

    }
}
