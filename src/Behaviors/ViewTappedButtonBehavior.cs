/*
 * Makes any View act like a button. Attaching adds one tap recognizer to the view and copies the
 * view's binding context onto the behavior, so that bindings on Command and CommandParameter
 * resolve against the view's data. A handler keeps that copy in step when the view's context
 * changes. A tap plays an optional fade or scale pulse and then runs the command if it allows the
 * parameter. Detaching removes the recognizer and both handlers, then drops the stored view.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NumerologyExplorer.Behaviors
{
    public class ViewTappedButtonBehavior : Behavior<View>
    {
        public enum AnimationTypes
        {
            None,
            Fade,
            Scale
        }

        #region Properties

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ViewTappedButtonBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ViewTappedButtonBehavior));

        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(nameof(AnimationType), typeof(AnimationTypes), typeof(ViewTappedButtonBehavior), AnimationTypes.None);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public AnimationTypes AnimationType
        {
            get { return (AnimationTypes)GetValue(AnimationTypeProperty); }
            set { SetValue(AnimationTypeProperty, value); }
        }

        /// <summary>
        /// Kept so the event handlers can reach the view. It is null after detaching, so the
        /// handlers must be unhooked before it is cleared.
        /// </summary>
        View _view;
        /// <summary>
        /// There is one recognizer per behavior instance, which is added on attach and removed on
        /// detach, so one instance serves one view at a time.
        /// </summary>
        readonly TapGestureRecognizer _tapGesture = new TapGestureRecognizer();

        #endregion

        #region Methods

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            _view = view;
            // The copy is needed because bindings set on the behavior would otherwise have no
            // source. View_BindingContextChanged repeats this copy whenever the view's context is
            // replaced.
            BindingContext = view.BindingContext;
            view.BindingContextChanged += View_BindingContextChanged;
            _tapGesture.Tapped += View_Tapped;
            view.GestureRecognizers.Add(_tapGesture);
        }

        protected override void OnDetachingFrom(View view)
        {
            view.GestureRecognizers.Remove(_tapGesture);
            _tapGesture.Tapped -= View_Tapped;
            view.BindingContextChanged -= View_BindingContextChanged;
            _view = null;
            base.OnDetachingFrom(view);
        }

        void View_BindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _view.BindingContext;
        }

        async void View_Tapped(object sender, EventArgs e)
        {
            // The pulse is awaited before the command: 100 ms to half opacity or 90% size and 100
            // ms back, so with Fade or Scale the command starts about 200 ms after the tap. None
            // starts it at once.
            switch (AnimationType)
            {
                case AnimationTypes.Fade:
                    await _view.FadeTo(0.5, 100);
                    await _view.FadeTo(1, 100);
                    break;
                case AnimationTypes.Scale:
                    await _view.ScaleTo(0.9, 100);
                    await _view.ScaleTo(1, 100);
                    break;
            }

            // CanExecute is checked with the same parameter that Execute receives, so a command
            // that refuses it is skipped silently.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        #endregion
    }
}
