/*
 * Builds a XAML-defined page and, when given a PredictionPages value and page number, binds its
 * controls to a predictionDataViewModel created from them.
 */
using NumerologyExplorer.Api;
using static NumerologyExplorer.Classes.Navigator;
using NumerologyExplorer.ViewModel.Pages_ViewModel;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictionData : ContentPage
    {
        public PredictionData()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor, so InitializeComponent creates the controls
        /// before the view model is assigned as their binding context.
        /// </summary>
        public PredictionData(PredictionPages predictionPages,int pageNum) : this()
        {
            this.BindingContext = new predictionDataViewModel(predictionPages, pageNum);
        }
    }
}
