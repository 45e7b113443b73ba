// Stand-in for AbGui's FormSwitcher: shows one form at a time, sliding or fading it in.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AbGui.FormSwitcher
{
    public enum MoveingTypes { FadeIn, Left, SmoothRight }

    public class FormSwitcher : ContentControl
    {
        /// <summary>The value some callers name as FormSwitcher.MoveingTypes.</summary>
        public static class MoveingTypes
        {
            public const AbGui.FormSwitcher.MoveingTypes SmoothRight = AbGui.FormSwitcher.MoveingTypes.SmoothRight;
        }

        private readonly TranslateTransform _shift = new TranslateTransform();

        public FormSwitcher()
        {
            RenderTransform = _shift;
            ClipToBounds = true;
        }

        public void ShowForm(UIElement form) => ShowForm(form, AbGui.FormSwitcher.MoveingTypes.FadeIn);

        /// <summary>Makes form the shown element; Left slides it in from the left, SmoothRight from the right.</summary>
        public void ShowForm(UIElement form, AbGui.FormSwitcher.MoveingTypes moveing)
        {
            Content = form;
            var duration = new Duration(TimeSpan.FromMilliseconds(250));
            if (moveing == AbGui.FormSwitcher.MoveingTypes.FadeIn)
            {
                BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, duration));
                return;
            }
            double from = (moveing == AbGui.FormSwitcher.MoveingTypes.Left ? -1 : 1) * Math.Max(ActualWidth, 1);
            _shift.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(from, 0, duration) { DecelerationRatio = 0.8 });
        }

        /// <summary>True when the shown element is of the same type as element.</summary>
        public bool IsCurrentElement(UIElement element) => Content != null && element != null && Content.GetType() == element.GetType();
    }
}
