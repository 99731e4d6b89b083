using System;
using System.Threading.Tasks;
using NumerologyExplorer.Classes;
using NumerologyExplorer.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NumerologyExplorer.Views.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home
    {
        public string Text;
        public string Title;
        public ThumbModel SelectedThumb;

        public Home()
        {
            InitializeComponent();
            // Queues the label and frame setup onto the main thread; the constructor carries on
            // without waiting for that work to run.
            LoadInterface();
        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            // Runs every time the page appears, so the birth-day and chart values for the current
            // user are recomputed on each return to this screen.
            await SetupNumberAsync();
        }

        public async Task LoadInterface()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NavHead.Text = "Obralin Numerology Explorer";
                SubHead.Text = "Home";
                UserName.Text = Globals.CurrentUserModel.FullName;
                CCHead.Text = "Charts And Calculations";
                PredictionHead.Text = "Predictions";
                NumerologyCls.SetYourName(Globals.CurrentUserModel);
                // These ClassId strings, "1" to "4", are what FrameClick switches on and what
                // Navigate parses as the page number, so the strings here and the case labels
                // there must match.
                YourNameFrame.ClassId = 1.ToString();
                YourNameLbl.Text = "Your Name";
                BirthDateFrame.ClassId = 2.ToString();
                BirthDateLbl.Text = "Birth Date";
                YourChartsFrame.ClassId = 3.ToString();
                YourChartsLbl.Text = "Your Charts";
                PredictionsFrame.ClassId = 4.ToString();
                PredictionsLbl.Text = "Predictions";
            });
        }

        public async Task SetupNumberAsync()
        {
            // Both calculations run on a thread-pool thread, birth day first and then chart, and
            // the await completes once both have returned.
            await Task.Run(async () =>
            {
                NumerologyCls.SetBirthDay(Globals.CurrentUserModel);
                NumerologyCls.SetChart(Globals.CurrentUserModel);
            });
        }

        private async void FrameClick(object sender, EventArgs e)
        {
            var frame = (Frame) sender;
            // Shrinks the tapped frame to 90% and back, 50 ms each way, so about 100 ms pass
            // before navigation starts.
            await frame.ScaleTo(.9, 50);
            await frame.ScaleTo(1, 50);
            // A ClassId outside "1" to "4" matches no case, and the tap only animates.
            switch (frame.ClassId)
            {
                // Your Name
                case "1":
                    Navigate(Navigator.PredictionPages.YourName, frame.ClassId, "");
                    break;
                // Birth Date
                case "2":
                    Navigate(Navigator.PredictionPages.YourBirthDate, frame.ClassId, "");
                    break;
                // Your Charts
                case "3":
                    Navigate(Navigator.PredictionPages.YourCharts, frame.ClassId, "");
                    break;
                // Predictions
                case "4":
                    Navigate(Navigator.PredictionPages.Predictions, frame.ClassId, "");
                    break;
            }
        }
        
        private void Navigate(Navigator.PredictionPages predictionPages, string pageNum, string subheading)
        {
            // The page number comes from Convert.ToInt32 on the ClassId, so the frame tagged "3"
            // opens YourCharts with 3.
            Navigation.PushAsync(new NumerologyExplorer.Views.Pages.PredictionData(predictionPages,Convert.ToInt32(pageNum)));
        }
        
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var image = (Image)sender;
            await image.ScaleTo(.9, 50);
            await image.ScaleTo(1, 50);
            // Only an image whose ClassId is "Right" moves forward to YourName; any other image
            // pops the current page, and neither transition is animated.
            if (image.ClassId == "Right")
            {
                    
                await Navigation.PushAsync(new YourName(),false);
            }
            else
            {
                Navigation.PopAsync(false);
            }
        }
    }

    
}
