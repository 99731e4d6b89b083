/*
 * Fills the chart screen's four bridge numbers. Load gets the transit list for the given model
 * from NumerologyCls.SetYourCharts, then calls Load2, which copies the bridge values from
 * Globals.PredictionModel into labels and Frame ClassIds. The constructor uses
 * Globals.CurrentUserModel, so both globals must be set first. Tapping a frame runs FrameCommand,
 * which splits its "category,value,image" ClassId and passes the parts to AddtoRTF to push a
 * PredictionView.
 */
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using NumerologyExplorer.Views.Screens;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NumerologyExplorer.ViewModel.UserPredictionViewModel
{
    public class UserChartViewModel : BaseViewModel
    {
        #region<Declaration>
        public INavigation Navigation { get; set; }
        /// <summary>
        /// Plain auto-property that raises no PropertyChanged, so a binding sees only the list
        /// present when it first reads it.
        /// </summary>
        public List<Transits> transistList { get; set; }

        private Command<object> _frameCommand;

        private string _lblLifePathE = string.Empty;
        private string _lblAspirationE = string.Empty;
        private string _lblAspirationP = string.Empty;
        private string _lblPersonalityE = string.Empty;

        private Frame _frameLifePathE = new Frame();
        private Frame _frameAspirationE = new Frame();
        private Frame _frameAspirationP = new Frame();
        private Frame _framePersonalityE = new Frame();
        #endregion

        public UserChartViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
            Load(Globals.CurrentUserModel);
        }
        /// <summary>
        /// Transits come from the passed model while Load2 reads Globals.PredictionModel, so the
        /// two agree only when the argument is the current user.
        /// </summary>
        public void Load(NumerologyModel.NumerologyData numerologyModel)
        {
            transistList = NumerologyCls.SetYourCharts(numerologyModel);
            Load2();
        }
        public void Load2()
        {
            LblLifePathE = Globals.PredictionModel.BridgeLPE;
            // With a BridgeLPE of 2 the id is
            // "BridgeLifePathExpression,2,BridgeLifePathExpression". The value must contain no
            // comma, because FrameCommand reads exactly three split parts.
            FrameLifePathE.ClassId = "BridgeLifePathExpression," + Globals.PredictionModel.BridgeLPE + ",BridgeLifePathExpression";

            LblAspirationE = Globals.PredictionModel.BridgeAE;
            FrameAspirationE.ClassId = "BridgeAspirationExpression," + Globals.PredictionModel.BridgeAE + ",BridgeAspirationExpression";

            LblAspirationP = Globals.PredictionModel.BridgeAP;
            FrameAspirationP.ClassId = "BridgeAspirationPersonality," + Globals.PredictionModel.BridgeAP + ",BridgeAspirationPersonality";

            LblPersonalityE = Globals.PredictionModel.BridgePE;
            FramePersonalityE.ClassId = "BridgePersonalityExpression," + Globals.PredictionModel.BridgePE + ",BridgePersonalityExpression";

        }

        #region<Commands>

        /// <summary>
        /// Built once on first get and cached. The parameter must be a Frame whose ClassId Load2
        /// set; otherwise the cast yields null or the split has too few parts, and the command
        /// throws.
        /// </summary>
        public Command<object> FrameCommand
        {
            get
            {
                return _frameCommand ?? (_frameCommand = new Command<object>((object sender) =>
                {
                    var SelectedFrame = (sender as Frame);
                    var _values = SelectedFrame.ClassId.Split(',');
                    AddtoRTF(_values[0], _values[1], _values[2]);
                }));
            }
        }

        #endregion

        #region<CommonMethods>
        /// <summary>
        /// Shows nothing for an empty Head or missing prediction text. The category's "About" entry
        /// becomes the description when it has non-blank text.
        /// </summary>
        public void AddtoRTF(string Category, string Head, string imagesName)
        {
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
                            // PushAsync is not awaited, so this returns before navigation
                            // finishes. The catch only rethrows, leaving every exception to the
                            // caller.
                            Navigation.PushAsync(new PredictionView(imagesName, prediction.Val, desc.Val));
                        }
                        else
                        {
                            Navigation.PushAsync(new PredictionView(imagesName, prediction.Val, ""));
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
        /// Each property raises PropertyChanged with a literal name, which must change with any
        /// rename.
        /// </summary>
        public string LblLifePathE
        {
            get { return _lblLifePathE; }
            set
            {
                _lblLifePathE = value;
                OnPropertyChanged("LblLifePathE");
            }
        }
        public string LblAspirationE
        {
            get { return _lblAspirationE; }
            set
            {
                _lblAspirationE = value;
                OnPropertyChanged("LblAspirationE");
            }
        }
        public string LblAspirationP
        {
            get { return _lblAspirationP; }
            set
            {
                _lblAspirationP = value;
                OnPropertyChanged("LblAspirationP");
            }
        }
        public string LblPersonalityE
        {
            get { return _lblPersonalityE; }
            set
            {
                _lblPersonalityE = value;
                OnPropertyChanged("LblPersonalityE");
            }
        }


        /// <summary>
        /// Assigning a new Frame leaves it without a ClassId until Load2 runs again.
        /// </summary>
        public Frame FrameLifePathE
        {
            get { return _frameLifePathE; }
            set
            {
                _frameLifePathE = value;
                OnPropertyChanged("FrameLifePathE");
            }
        }
        public Frame FrameAspirationE
        {
            get { return _frameAspirationE; }
            set
            {
                _frameAspirationE = value;
                OnPropertyChanged("FrameAspirationE");
            }
        }
        public Frame FrameAspirationP
        {
            get { return _frameAspirationP; }
            set
            {
                _frameAspirationP = value;
                OnPropertyChanged("FrameAspirationP");
            }
        }
        public Frame FramePersonalityE
        {
            get { return _framePersonalityE; }
            set
            {
                _framePersonalityE = value;
                OnPropertyChanged("FramePersonalityE");
            }
        }
        #endregion
    }
}
