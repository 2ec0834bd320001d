// Stand-in for the third-party WPF animation library "Artefact.Animation" (ArtefactAnimator, AnimationTransitions),
// which is not on NuGet. It has only what the program calls (009 CustomSideMenu: AddEase on "width" with
// CircEaseIn/CircEaseOut) and does it with WPF's own animation.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace Artefact.Animation
{
    /// <summary>
    /// The easings AddEase takes.
    /// </summary>
    public static class AnimationTransitions
    {
        public static readonly IEasingFunction CircEaseIn = Frozen(new CircleEase { EasingMode = EasingMode.EaseIn });

        public static readonly IEasingFunction CircEaseOut = Frozen(new CircleEase { EasingMode = EasingMode.EaseOut });

        private static IEasingFunction Frozen(CircleEase ease)
        {
            ease.Freeze();
            return ease;
        }
    }

    public static class ArtefactAnimator
    {
        /// <summary>
        /// Animates the target's property of that name (any casing, e.g. "width") from its current value to
        /// <paramref name="endValue"/> in <paramref name="seconds"/>, with the easing; the value stays there.
        /// </summary>
        public static void AddEase(IAnimatable target, string property, double endValue, double seconds, IEasingFunction ease)
        {
            var descriptor = TypeDescriptor.GetProperties(target).Find(property, true);
            var dependencyProperty = descriptor == null ? null : DependencyPropertyDescriptor.FromProperty(descriptor)?.DependencyProperty;
            if (dependencyProperty == null)
            {
                throw new ArgumentException($"{target.GetType().Name} has no dependency property \"{property}\".", nameof(property));
            }

            target.BeginAnimation(dependencyProperty, new DoubleAnimation(endValue, TimeSpan.FromSeconds(seconds)) { EasingFunction = ease });
        }
    }
}
