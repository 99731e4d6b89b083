/*
 * Sets the ListView's flow direction from the current culture once, when the behavior is attached:
 * right to left for right-to-left cultures, otherwise left to right.
 */
using System.Globalization;
using Xamarin.Forms;

namespace NumerologyExplorer.Behaviors
{
    public class DirectionBehavior : Behavior<ListView>
    {
        protected override void OnAttachedTo(ListView listView)
        {
            base.OnAttachedTo(listView);
            listView.FlowDirection = CultureInfo.CurrentCulture.TextInfo.IsRightToLeft
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;
        }
    }
}
