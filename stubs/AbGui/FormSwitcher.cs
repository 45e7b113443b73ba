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
        /// <summary>The same values under FormSwitcher.MoveingTypes, the name some callers use.</summary>
        public static class MoveingTypes
        {
            public const AbGui.FormSwitcher.MoveingTypes FadeIn = AbGui.FormSwitcher.MoveingTypes.FadeIn;
            public const AbGui.FormSwitcher.MoveingTypes Left = AbGui.FormSwitcher.MoveingTypes.Left;
            public const AbGui.FormSwitcher.MoveingTypes SmoothRight = AbGui.FormSwitcher.MoveingTypes.SmoothRight;
        }

        private readonly TranslateTransform _shift = new TranslateTransform();

        public FormSwitcher()
        {
            RenderTransform = _shift;
            ClipToBounds = true;
        }

        public void ShowForm(UIElement form) => ShowForm(form, MoveingTypes.FadeIn);

        /// <summary>Makes form the shown element; Left slides it in from the left, SmoothRight from the right.</summary>
        public void ShowForm(UIElement form, AbGui.FormSwitcher.MoveingTypes moveing)
        {
            Content = form;
            var duration = new Duration(TimeSpan.FromMilliseconds(250));
            if (moveing == MoveingTypes.FadeIn)
            {
                BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, duration));
                return;
            }
            double from = (moveing == MoveingTypes.Left ? -1 : 1) * Math.Max(ActualWidth, 1);
            _shift.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(from, 0, duration) { DecelerationRatio = 0.8 });
        }

        /// <summary>True when the shown element is of the same type as element.</summary>
        public bool IsCurrentElement(UIElement element) => Content != null && element != null && Content.GetType() == element.GetType();
    }
}
