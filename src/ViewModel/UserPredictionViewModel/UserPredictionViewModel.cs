/*
 * Backs a screen of numerology results. At construction it copies each value of
 * Globals.PredictionModel into two places: a bindable label string, and the ClassId of a matching
 * Frame written as "Category,Value,ImageName". When FrameCommand runs with one of those frames, it
 * splits the ClassId back into its parts and hands them to AddtoRTF. AddtoRTF looks up the text
 * for that category and value, plus the category's "About" text, through
 * NumeroModel.GetPrediction, then pushes a PredictionView on Navigation. The frames exist before
 * the constructor body runs, so Load and Load2 only stamp ClassId onto existing objects, and
 * Globals.PredictionModel must be non-null when the view model is built.
 */
using System;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Screens;
using Xamarin.Forms;

namespace NumerologyExplorer.ViewModel.UserPredictionViewModel
{
    /// <summary>
    /// Holds one string property and one Frame property per result, and each pair is filled from
    /// the same member of Globals.PredictionModel. Adding a result therefore needs two fields, both
    /// properties and a line pair in Load or Load2.
    /// </summary>
    public class UserPredictionViewModel : BaseViewModel
    {
		#region Proporties

		/// <summary>
		/// Set from the constructor argument and used by AddtoRTF to push the detail page. Because
		/// it is settable, assigning another INavigation here changes where later taps navigate.
		/// </summary>
		public INavigation Navigation { get; set; }

		/// <summary>
		/// Every label backing field starts as string.Empty rather than null, so bindings read
		/// empty text until the load methods run. It can become null afterwards if the model member
		/// is null.
		/// </summary>
		string _lblExpression = string.Empty;

		/// <summary>
		/// Each label setter stores the value, then passes its own property name as a literal to
		/// OnPropertyChanged. That literal must be kept equal to the property name when renaming.
		/// The setter notifies even when the new value equals the old one.
		/// </summary>
		public string LblExpression
		{
			get { return _lblExpression; }
			set
			{
				_lblExpression = value;
				OnPropertyChanged("LblExpression");
			}
		}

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

		string _lblAspiration = string.Empty;

		public string LblAspiration
		{
			get { return _lblAspiration; }
			set
			{
				_lblAspiration = value;
				OnPropertyChanged("LblAspiration");
			}
		}

		string _lblMinorA = string.Empty;

		public string LblMinorA
		{
			get { return _lblMinorA; }
			set
			{
				_lblMinorA = value;
				OnPropertyChanged("LblMinorA");
			}
		}

		/// <summary>
		/// String and string name the same System.String type, so this pair behaves exactly like
		/// the others.
		/// </summary>
		String _lblPersonalityNumber = string.Empty;

		public String LblPersonalityNumber
		{
			get { return _lblPersonalityNumber; }
			set
			{
				_lblPersonalityNumber = value;
				OnPropertyChanged("LblPersonalityNumber");
			}
		}

		String _lblMinorPersonality = string.Empty;

		public String LblMinorPersonality
		{
			get { return _lblMinorPersonality; }
			set
			{
				_lblMinorPersonality = value;
				OnPropertyChanged("LblMinorPersonality");
			}
		}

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

		string _lblRationalT = string.Empty;

		public string LblRationalT
		{
			get { return _lblRationalT; }
			set
			{
				_lblRationalT = value;
				OnPropertyChanged("LblRationalT");
			}
		}

		string _lblBalanceN = string.Empty;

		public string LblBalanceN
		{
			get { return _lblBalanceN; }
			set
			{
				_lblBalanceN = value;
				OnPropertyChanged("LblBalanceN");
			}
		}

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

		string _lblHiddenP = string.Empty;

		public string LblHiddenP
		{
			get { return _lblHiddenP; }
			set
			{
				_lblHiddenP = value;
				OnPropertyChanged("LblHiddenP");
			}
		}

		string _lblLifePathN = string.Empty;

		public string LblLifePathN
		{
			get { return _lblLifePathN; }
			set
			{
				_lblLifePathN = value;
				OnPropertyChanged("LblLifePathN");
			}
		}

		string _lblMaturityN = string.Empty;

		public string LblMaturityN
		{
			get { return _lblMaturityN; }
			set
			{
				_lblMaturityN = value;
				OnPropertyChanged("LblMaturityN");
			}
		}

		string _lblBirthdayN = string.Empty;

		public string LblBirthdayN
		{
			get { return _lblBirthdayN; }
			set
			{
				_lblBirthdayN = value;
				OnPropertyChanged("LblBirthdayN");
			}
		}

		string _lblPersonalYN = string.Empty;

		public string LblPersonalYN
		{
			get { return _lblPersonalYN; }
			set
			{
				_lblPersonalYN = value;
				OnPropertyChanged("LblPersonalYN");
			}
		}

		string _lblFirstP = string.Empty;

		public string LblFirstP
		{
			get { return _lblFirstP; }
			set
			{
				_lblFirstP = value;
				OnPropertyChanged("LblFirstP");
			}
		}

		string _lblSecondP = string.Empty;

		public string LblSecondP
		{
			get { return _lblSecondP; }
			set
			{
				_lblSecondP = value;
				OnPropertyChanged("LblSecondP");
			}
		}

		string _lblThirdP = string.Empty;

		public string LblThirdP
		{
			get { return _lblThirdP; }
			set
			{
				_lblThirdP = value;
				OnPropertyChanged("LblThirdP");
			}
		}

		string _lblFourthP = string.Empty;

		public string LblFourthP
		{
			get { return _lblFourthP; }
			set
			{
				_lblFourthP = value;
				OnPropertyChanged("LblFourthP");
			}
		}

		string _lblFirstC = string.Empty;

		public string LblFirstC
		{
			get { return _lblFirstC; }
			set
			{
				_lblFirstC = value;
				OnPropertyChanged("LblFirstC");
			}
		}

		string _lblSecondC = string.Empty;

		public string LblSecondC
		{
			get { return _lblSecondC; }
			set
			{
				_lblSecondC = value;
				OnPropertyChanged("LblSecondC");
			}
		}

		string _lblThirdC = string.Empty;

		public string LblThirdC
		{
			get { return _lblThirdC; }
			set
			{
				_lblThirdC = value;
				OnPropertyChanged("LblThirdC");
			}
		}

		string _lblFourthC = string.Empty;

		public string LblFourthC
		{
			get { return _lblFourthC; }
			set
			{
				_lblFourthC = value;
				OnPropertyChanged("LblFourthC");
			}
		}

		/// <summary>
		/// The three PeriodC labels receive EarlyYear, ProductiveYear and LaterYear in that order
		/// from Load2.
		/// </summary>
		string _lblPeriodCEY = string.Empty;

		public string LblPeriodCEY
		{
			get { return _lblPeriodCEY; }
			set
			{
				_lblPeriodCEY = value;
				OnPropertyChanged("LblPeriodCEY");
			}
		}

		string _lblPeriodCPY = string.Empty;

		public string LblPeriodCPY
		{
			get { return _lblPeriodCPY; }
			set
			{
				_lblPeriodCPY = value;
				OnPropertyChanged("LblPeriodCPY");
			}
		}

		string _lblPeriodCLY = string.Empty;

		public string LblPeriodCLY
		{
			get { return _lblPeriodCLY; }
			set
			{
				_lblPeriodCLY = value;
				OnPropertyChanged("LblPeriodCLY");
			}
		}

		/// <summary>
		/// The four Bridge labels receive BridgeLPE, BridgeAE, BridgeAP and BridgePE respectively.
		/// </summary>
		string _lblBridgeLE = string.Empty;

		public string LblBridgeLE
		{
			get { return _lblBridgeLE; }
			set
			{
				_lblBridgeLE = value;
				OnPropertyChanged("LblBridgeLE");
			}
		}

		string _lblBridgeAE = string.Empty;

		public string LblBridgeAE
		{
			get { return _lblBridgeAE; }
			set
			{
				_lblBridgeAE = value;
				OnPropertyChanged("LblBridgeAE");
			}
		}

		string _lblBridgeAP = string.Empty;

		public string LblBridgeAP
		{
			get { return _lblBridgeAP; }
			set
			{
				_lblBridgeAP = value;
				OnPropertyChanged("LblBridgeAP");
			}
		}

		string _lblBridgePE = string.Empty;

		public string LblBridgePE
		{
			get { return _lblBridgePE; }
			set
			{
				_lblBridgePE = value;
				OnPropertyChanged("LblBridgePE");
			}
		}

		/// <summary>
		/// Each Frame field is given a new Frame by its initialiser, which runs before the
		/// constructor body, so the load methods can set ClassId without a null check. The ClassId
		/// string is the only data FrameCommand reads from a tapped frame.
		/// </summary>
		Xamarin.Forms.Frame _frameExpression = new Frame();

		/// <summary>
		/// Replacing a frame through a setter like this one drops the ClassId stamped on the old
		/// frame. The new frame keeps whatever ClassId it came with until the matching load method
		/// runs again.
		/// </summary>
		public Xamarin.Forms.Frame FrameExpression
		{
			get { return _frameExpression; }
			set
			{
				_frameExpression = value;
				OnPropertyChanged("FrameExpression");
			}
		}

		Xamarin.Forms.Frame _frameMinorExp = new Frame();

		public Xamarin.Forms.Frame FrameMinorExp
		{
			get { return _frameMinorExp; }
			set
			{
				_frameMinorExp = value;
				OnPropertyChanged("FrameMinorExp");
			}
		}

		Xamarin.Forms.Frame _frameAspiration = new Frame();

		public Xamarin.Forms.Frame FrameAspiration
		{
			get { return _frameAspiration; }
			set
			{
				_frameAspiration = value;
				OnPropertyChanged("FrameAspiration");
			}
		}

		Xamarin.Forms.Frame _frameMinorA = new Frame();

		public Xamarin.Forms.Frame FrameMinorA
		{
			get { return _frameMinorA; }
			set
			{
				_frameMinorA = value;
				OnPropertyChanged("FrameMinorA");
			}
		}

		Xamarin.Forms.Frame _framePersonalityNumber = new Frame();

		public Xamarin.Forms.Frame FramePersonalityNumber
		{
			get { return _framePersonalityNumber; }
			set
			{
				_framePersonalityNumber = value;
				OnPropertyChanged("FramePersonalityNumber");
			}
		}

		Xamarin.Forms.Frame _frameMinorPersonality = new Frame();

		public Xamarin.Forms.Frame FrameMinorPersonality
		{
			get { return _frameMinorPersonality; }
			set
			{
				_frameMinorPersonality = value;
				OnPropertyChanged("FrameMinorPersonality");
			}
		}

		Xamarin.Forms.Frame _frameCornerStone = new Frame();

		public Xamarin.Forms.Frame FrameCornerStone
		{
			get { return _frameCornerStone; }
			set
			{
				_frameCornerStone = value;
				OnPropertyChanged("FrameCornerStone");
			}
		}

		Xamarin.Forms.Frame _frameCapStone = new Frame();

		public Xamarin.Forms.Frame FrameCapStone
		{
			get { return _frameCapStone; }
			set
			{
				_frameCapStone = value;
				OnPropertyChanged("FrameCapStone");
			}
		}

		Xamarin.Forms.Frame _frameRationalT = new Frame();

		public Xamarin.Forms.Frame FrameRationalT
		{
			get { return _frameRationalT; }
			set
			{
				_frameRationalT = value;
				OnPropertyChanged("FrameRationalT");
			}
		}

		Xamarin.Forms.Frame _frameBalanceN = new Frame();

		public Xamarin.Forms.Frame FrameBalanceN
		{
			get { return _frameBalanceN; }
			set
			{
				_frameBalanceN = value;
				OnPropertyChanged("FrameBalanceN");
			}
		}

		Xamarin.Forms.Frame _frameSubconciousSelf = new Frame();

		public Xamarin.Forms.Frame FrameSubconciousSelf
		{
			get { return _frameSubconciousSelf; }
			set
			{
				_frameSubconciousSelf = value;
				OnPropertyChanged("FrameSubconciousSelf");
			}
		}

		Xamarin.Forms.Frame _frameHiddenP = new Frame();

		public Xamarin.Forms.Frame FrameHiddenP
		{
			get { return _frameHiddenP; }
			set
			{
				_frameHiddenP = value;
				OnPropertyChanged("FrameHiddenP");
			}
		}

		Xamarin.Forms.Frame _frameLifePathN = new Frame();

		public Xamarin.Forms.Frame FrameLifePathN
		{
			get { return _frameLifePathN; }
			set
			{
				_frameLifePathN = value;
				OnPropertyChanged("FrameLifePathN");
			}
		}

		Xamarin.Forms.Frame _frameMaturityN = new Frame();

		public Xamarin.Forms.Frame FrameMaturityN
		{
			get { return _frameMaturityN; }
			set
			{
				_frameMaturityN = value;
				OnPropertyChanged("FrameMaturityN");
			}
		}

		Xamarin.Forms.Frame _frameBirthdayN = new Frame();

		public Xamarin.Forms.Frame FrameBirthdayN
		{
			get { return _frameBirthdayN; }
			set
			{
				_frameBirthdayN = value;
				OnPropertyChanged("FrameBirthdayN");
			}
		}

		/// <summary>
		/// Backing field for FramePersonalYN; despite its lower-case p, the property notifies under
		/// the name FramePersonalYN.
		/// </summary>
		Xamarin.Forms.Frame _framepersonalYN = new Frame();

		public Xamarin.Forms.Frame FramePersonalYN
		{
			get { return _framepersonalYN; }
			set
			{
				_framepersonalYN = value;
				OnPropertyChanged("FramePersonalYN");
			}
		}

		Xamarin.Forms.Frame _frameFirstP = new Frame();

		public Xamarin.Forms.Frame FrameFirstP
		{
			get { return _frameFirstP; }
			set
			{
				_frameFirstP = value;
				OnPropertyChanged("FrameFirstP");
			}
		}

		Xamarin.Forms.Frame _frameSecondP = new Frame();

		public Xamarin.Forms.Frame FrameSecondP
		{
			get { return _frameSecondP; }
			set
			{
				_frameSecondP = value;
				OnPropertyChanged("FrameSecondP");
			}
		}

		Xamarin.Forms.Frame _frameThirdP = new Frame();

		public Xamarin.Forms.Frame FrameThirdP
		{
			get { return _frameThirdP; }
			set
			{
				_frameThirdP = value;
				OnPropertyChanged("FrameThirdP");
			}
		}

		Xamarin.Forms.Frame _frameFourthP = new Frame();

		public Xamarin.Forms.Frame FrameFourthP
		{
			get { return _frameFourthP; }
			set
			{
				_frameFourthP = value;
				OnPropertyChanged("FrameFourthP");
			}
		}


		Xamarin.Forms.Frame _frameFirstC = new Frame();

		public Xamarin.Forms.Frame FrameFirstC
		{
			get { return _frameFirstC; }
			set
			{
				_frameFirstC = value;
				OnPropertyChanged("FrameFirstC");
			}
		}

		Xamarin.Forms.Frame _frameSecondC = new Frame();

		public Xamarin.Forms.Frame FrameSecondC
		{
			get { return _frameSecondC; }
			set
			{
				_frameSecondC = value;
				OnPropertyChanged("FrameSecondC");
			}
		}

		Xamarin.Forms.Frame _frameThirdC = new Frame();

		public Xamarin.Forms.Frame FrameThirdC
		{
			get { return _frameThirdC; }
			set
			{
				_frameThirdC = value;
				OnPropertyChanged("FrameThirdC");
			}
		}

		Xamarin.Forms.Frame _frameFourthC = new Frame();

		public Xamarin.Forms.Frame FrameFourthC
		{
			get { return _frameFourthC; }
			set
			{
				_frameFourthC = value;
				OnPropertyChanged("FrameFourthC");
			}
		}

		Xamarin.Forms.Frame _framePeriodCEY = new Frame();

		public Xamarin.Forms.Frame FramePeriodCEY
		{
			get { return _framePeriodCEY; }
			set
			{
				_framePeriodCEY = value;
				OnPropertyChanged("FramePeriodCEY");
			}
		}

		Xamarin.Forms.Frame _framePeriodCPY = new Frame();

		public Xamarin.Forms.Frame FramePeriodCPY
		{
			get { return _framePeriodCPY; }
			set
			{
				_framePeriodCPY = value;
				OnPropertyChanged("FramePeriodCPY");
			}
		}

		Xamarin.Forms.Frame _framePeriodCLY = new Frame();

		public Xamarin.Forms.Frame FramePeriodCLY
		{
			get { return _framePeriodCLY; }
			set
			{
				_framePeriodCLY = value;
				OnPropertyChanged("FramePeriodCLY");
			}
		}

		Xamarin.Forms.Frame _frameBridgeLE = new Frame();

		public Xamarin.Forms.Frame FrameBridgeLE
		{
			get { return _frameBridgeLE; }
			set
			{
				_frameBridgeLE = value;
				OnPropertyChanged("FrameBridgeLE");
			}
		}

		Xamarin.Forms.Frame _frameBridgeAE = new Frame();

		public Xamarin.Forms.Frame FrameBridgeAE
		{
			get { return _frameBridgeAE; }
			set
			{
				_frameBridgeAE = value;
				OnPropertyChanged("FrameBridgeAE");
			}
		}

		Xamarin.Forms.Frame _frameBridgeAP = new Frame();

		public Xamarin.Forms.Frame FrameBridgeAP
		{
			get { return _frameBridgeAP; }
			set
			{
				_frameBridgeAP = value;
				OnPropertyChanged("FrameBridgeAP");
			}
		}

		Xamarin.Forms.Frame _frameBridgePE = new Frame();

		public Xamarin.Forms.Frame FrameBridgePE
		{
			get { return _frameBridgePE; }
			set
			{
				_frameBridgePE = value;
				OnPropertyChanged("FrameBridgePE");
			}
		}

		/// <summary>
		/// Created on first read of FrameCommand and reused afterwards, so every binding to it
		/// shares one Command instance.
		/// </summary>
		Xamarin.Forms.Command<object> _frameCommand;

		public Xamarin.Forms.Command<object> FrameCommand
		{
			get
			{
				// The null-coalescing assignment builds the command only while the field is null.
				// No CanExecute delegate is given, so the command is always enabled.
				return _frameCommand ?? (_frameCommand = new Command<object>(sender =>
				{
					// The parameter is cast to Frame, so the binding must pass the frame itself;
					// any other type throws InvalidCastException, and a null ClassId throws at
					// Split. Example: "Challenges,3,Challenges1" splits into "Challenges", "3" and
					// "Challenges1".
					var parts = ((Frame)sender).ClassId.Split(',');
					// The image name is taken from the last part rather than index 2, so it stays
					// right even if the value itself contains commas; Head then gets only the text
					// before the first of them. A ClassId without any comma has one part, and
					// parts[1] throws IndexOutOfRangeException.
					AddtoRTF(parts[0], parts[1], parts[parts.Length - 1]);
				}));
			}
		}
		#endregion
		/// <summary>
		/// Both load methods run here, so labels and ClassId values reflect Globals.PredictionModel
		/// as it was at construction. Later changes to that model show only if the load methods are
		/// called again.
		/// </summary>
		public UserPredictionViewModel(INavigation navigation)
		{
			Navigation = navigation;
			Load(Globals.CurrentUserModel);
			Load2();
		}

		/// <summary>
		/// Fills the Expression, MinorExp, Aspiration and MinorAsp pairs, with category and image
		/// name being the same literal. A null model value concatenates as empty text, giving for
		/// example "Expression,,Expression", so parts[1] is empty and AddtoRTF then pushes nothing.
		/// </summary>
		public void Load(NumerologyModel.NumerologyData numerologyModel)
		{
			FrameExpression.ClassId = "Expression," + Globals.PredictionModel.Expression + ",Expression";
			LblExpression = Globals.PredictionModel.Expression;
			FrameMinorExp.ClassId = "MinorExp," + Globals.PredictionModel.MinorExp + ",MinorExp";
			LblMinorExp = Globals.PredictionModel.MinorExp;
			FrameAspiration.ClassId = "Aspiration," + Globals.PredictionModel.Aspiration + ",Aspiration";
			LblAspiration = Globals.PredictionModel.Aspiration;
			// The category written is "MinorAsp" while the label property is LblMinorA. It is the
			// category text, not any property name, that GetPrediction receives.
			FrameMinorA.ClassId = "MinorAsp," + Globals.PredictionModel.MinorAsp + ",MinorAsp";
			LblMinorA = Globals.PredictionModel.MinorAsp;
		}

		/// <summary>
		/// Fills every remaining pair in the same Category,Value,ImageName form, setting each
		/// ClassId and its label from one model member.
		/// </summary>
		public void Load2()
		{
			FramePersonalityNumber.ClassId = "Personality," + Globals.PredictionModel.PersonalityNumber + ",Personality";
			LblPersonalityNumber = Globals.PredictionModel.PersonalityNumber;
			FrameMinorPersonality.ClassId = "MinorPersonality," + Globals.PredictionModel.MinorPersonality + ",MinorPersonality";
			LblMinorPersonality = Globals.PredictionModel.MinorPersonality;
			FrameCornerStone.ClassId = "CornerStone," + Globals.PredictionModel.CornerStone + ",CornerStone";
			LblCornerStone = Globals.PredictionModel.CornerStone;
			FrameCapStone.ClassId = "CapStone," + Globals.PredictionModel.CapStone + ",CapStone";
			LblCapStone = Globals.PredictionModel.CapStone;
			// The category and image name here are the literal "RationalThought"; only the value
			// comes from RotionalThought, so that member name never reaches GetPrediction.
			FrameRationalT.ClassId = "RationalThought," + Globals.PredictionModel.RotionalThought + ",RationalThought";
			LblRationalT = Globals.PredictionModel.RotionalThought;
			FrameBalanceN.ClassId = "BalanceNum," + Globals.PredictionModel.BalanceNumber + ",BalanceNum";
			LblBalanceN = Globals.PredictionModel.BalanceNumber;
			FrameSubconciousSelf.ClassId = "SubconciousSelf," + Globals.PredictionModel.SubconciousSelf + ",SubconciousSelf";
			LblSubconciousSelf = Globals.PredictionModel.SubconciousSelf;
			FrameHiddenP.ClassId = "HiddenPassion," + Globals.PredictionModel.HiddenPassion + ",HiddenPassion";
			LblHiddenP = Globals.PredictionModel.HiddenPassion;
			FrameLifePathN.ClassId = "LifePath," + Globals.PredictionModel.LifePathNumber + ",LifePath";
			LblLifePathN = Globals.PredictionModel.LifePathNumber;
			FrameMaturityN.ClassId = "Maturity," + Globals.PredictionModel.MaturityNumber + ",Maturity";
			LblMaturityN = Globals.PredictionModel.MaturityNumber;
			FrameBirthdayN.ClassId = "BirthdayNum," + Globals.PredictionModel.BirthdayNumber + ",BirthdayNum";
			LblBirthdayN = Globals.PredictionModel.BirthdayNumber;
			FramePersonalYN.ClassId = "PersonalYear," + Globals.PredictionModel.PersonalYearNumber + ",PersonalYear";
			LblPersonalYN = Globals.PredictionModel.PersonalYearNumber;
			// The four pinnacle frames use distinct categories Pinnacles1 to Pinnacles4, and each
			// category doubles as its image name.
			FrameFirstP.ClassId = "Pinnacles1," + Globals.PredictionModel.FirstPinnacle + ",Pinnacles1";
			LblFirstP = Globals.PredictionModel.FirstPinnacle;
			FrameSecondP.ClassId = "Pinnacles2," + Globals.PredictionModel.SecondPinnacle + ",Pinnacles2";
			LblSecondP = Globals.PredictionModel.SecondPinnacle;
			FrameThirdP.ClassId = "Pinnacles3," + Globals.PredictionModel.ThirdPinnacle + ",Pinnacles3";
			LblThirdP = Globals.PredictionModel.ThirdPinnacle;
			FrameFourthP.ClassId = "Pinnacles4," + Globals.PredictionModel.FourthPinnacle + ",Pinnacles4";
			LblFourthP = Globals.PredictionModel.FourthPinnacle;
			// Unlike the pinnacles, all four challenge frames share the category "Challenges" and
			// differ only in image name. So FrameThirdC holding "5" looks up ("Challenges", "5")
			// and shows image "Challenges3".
			FrameFirstC.ClassId = "Challenges," + Globals.PredictionModel.FirstChallenge + ",Challenges1";
			LblFirstC = Globals.PredictionModel.FirstChallenge;
			FrameSecondC.ClassId = "Challenges," + Globals.PredictionModel.SecondChallenge + ",Challenges2";
			LblSecondC = Globals.PredictionModel.SecondChallenge;
			FrameThirdC.ClassId = "Challenges," + Globals.PredictionModel.ThirdChallenge + ",Challenges3";
			LblThirdC = Globals.PredictionModel.ThirdChallenge;
			FrameFourthC.ClassId = "Challenges," + Globals.PredictionModel.FourthChallenge + ",Challenges4";
			LblFourthC = Globals.PredictionModel.FourthChallenge;
			// The life-cycle frames map EarlyYear, ProductiveYear and LaterYear to categories
			// LifeCycle1, LifeCycle2 and LifeCycle3.
			FramePeriodCEY.ClassId = "LifeCycle1," + Globals.PredictionModel.EarlyYear + ",LifeCycle1";
			LblPeriodCEY = Globals.PredictionModel.EarlyYear;
			FramePeriodCPY.ClassId = "LifeCycle2," + Globals.PredictionModel.ProductiveYear + ",LifeCycle2";
			LblPeriodCPY = Globals.PredictionModel.ProductiveYear;
			FramePeriodCLY.ClassId = "LifeCycle3," + Globals.PredictionModel.LaterYear + ",LifeCycle3";
			LblPeriodCLY = Globals.PredictionModel.LaterYear;
			// The bridge categories spell out the paired result names in full, while the model
			// members use short forms such as BridgeLPE.
			FrameBridgeLE.ClassId = "BridgeLifePathExpression," + Globals.PredictionModel.BridgeLPE + ",BridgeLifePathExpression";
			LblBridgeLE = Globals.PredictionModel.BridgeLPE;
			FrameBridgeAE.ClassId = "BridgeAspirationExpression," + Globals.PredictionModel.BridgeAE + ",BridgeAspirationExpression";
			LblBridgeAE = Globals.PredictionModel.BridgeAE;
			FrameBridgeAP.ClassId = "BridgeAspirationPersonality," + Globals.PredictionModel.BridgeAP + ",BridgeAspirationPersonality";
			LblBridgeAP = Globals.PredictionModel.BridgeAP;
			FrameBridgePE.ClassId = "BridgePersonalityExpression," + Globals.PredictionModel.BridgePE + ",BridgePersonalityExpression";
			LblBridgePE = Globals.PredictionModel.BridgePE;
		}

		/// <summary>
		/// Looks up the text for Head within Category and opens a PredictionView with the image
		/// name, that text and the category's About text. Nothing is pushed when Head is null or
		/// empty, or when no non-empty text is found for it. The About text is optional and falls
		/// back to an empty string.
		/// </summary>
		public void AddtoRTF(string Category,string Head,string imagesName)
		{
			try
			{
				if (!String.IsNullOrEmpty(Head))
				{
					// The prediction lookup comes first; the About entry is only requested once
					// this yields a non-null result with a non-empty Val.
					NumeroModel.NumeroData resultPredictions = NumeroModel.GetPrediction(Category, Head);

					if (resultPredictions != null && !String.IsNullOrEmpty(resultPredictions.Val))
					{
						// The About entry uses the same category with the fixed head "About", so
						// each category's introduction is looked up like one of its values.
						NumeroModel.NumeroData resultAboutPredictions = NumeroModel.GetPrediction(Category, "About");

						// This test also rejects whitespace-only About text, while the prediction
						// text above is only checked for null or empty. A whitespace-only
						// prediction therefore still opens a page.
						if (resultAboutPredictions != null && !string.IsNullOrWhiteSpace(resultAboutPredictions.Val))
						{
							// The task from PushAsync is not awaited, so AddtoRTF returns before
							// the page transition finishes.
							Navigation.PushAsync(new PredictionView(imagesName, resultPredictions.Val, resultAboutPredictions.Val));
						}
						else
						{
							// Without usable About text the page is still shown, with an empty
							// string as that argument.
							Navigation.PushAsync(new PredictionView(imagesName, resultPredictions.Val, ""));

						}
					}

				}
			}
			catch (OutOfMemoryException)
			{
				// Only OutOfMemoryException is caught, and it is rethrown unchanged. Any
				// exception, including one from GetPrediction or the PredictionView constructor,
				// reaches the command's caller.
				throw;
			}
			
		}
    }
}
