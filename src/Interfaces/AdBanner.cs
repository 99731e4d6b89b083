using Xamarin.Forms;

namespace NumerologyExplorer.Interfaces
{
    // The place of the ad banner; on the phone a platform renderer fills it with the ad service's view
    public class AdBanner : View
    {
    }
}
