using Xamarin.Forms;

namespace NumerologyExplorer.Interfaces
{
    // The entry of the sign-in and sign-up forms; on the phone a platform renderer draws it without the native underline
    public class IEntryCustom : Entry
    {
    }
}
