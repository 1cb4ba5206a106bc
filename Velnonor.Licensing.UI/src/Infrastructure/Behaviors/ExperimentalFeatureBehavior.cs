/*
 * Attached properties that tie a UIElement's Visibility or IsEnabled to whether an
 * ExperimentalFeatures value is active in ExperimentalFeatureAPI. Each property pairs a registered
 * change handler with Get and Set accessors. The handler takes the new value, asks the API, then
 * writes the element's state. The feature state is read only when a property is set; nothing here
 * reads it again if the feature is switched later. The element's Visibility or IsEnabled is
 * overwritten, so a value set on it elsewhere is replaced.
 */
using Velnonor.Licensing.ExperimentalFeatures;
using System.Windows;

namespace Velnonor.Licensing.UI.Infrastructure.Behaviors
{
    public class ExperimentalFeatureBehavior
    {
        /// <summary>
        /// A change callback is registered, so the handler also runs for a direct SetValue call
        /// or a binding, not only through the Set accessor below.
        /// </summary>
        public static readonly DependencyProperty VisibleIfFeatureIsOnProperty = DependencyProperty.RegisterAttached("VisibleIfFeatureIsOn",
          typeof(ExperimentalFeatures), typeof(UIElement), new PropertyMetadata(OnVisibleIfFeatureIsOnChanged));

        private static void OnVisibleIfFeatureIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not UIElement are skipped, because a plain DependencyObject has no
            // Visibility or IsEnabled to set.
            if (!(d is UIElement element) || e.NewValue == null)
            {
                return;
            }

            // Only Visibility is written here; IsEnabled keeps whatever value it already had.
            element.Visibility = IsFeatureActive(e) ? Visibility.Visible : Visibility.Collapsed;
        }

        public static ExperimentalFeatures GetVisibleIfFeatureIsOn(DependencyObject obj)
        {
            return (ExperimentalFeatures)obj.GetValue(VisibleIfFeatureIsOnProperty);
        }

        public static void SetVisibleIfFeatureIsOn(DependencyObject obj, ExperimentalFeatures value)
        {
            // The handler is called directly after SetValue so the element is updated even when
            // the same value is set again, a case where the registered callback does not fire. On
            // a real change the handler therefore runs twice, once from each path.
            var previousValue = GetVisibleIfFeatureIsOn(obj);
            obj.SetValue(VisibleIfFeatureIsOnProperty, value);
            OnVisibleIfFeatureIsOnChanged(obj, new DependencyPropertyChangedEventArgs(VisibleIfFeatureIsOnProperty, previousValue, value));
        }

        public static readonly DependencyProperty HiddenIfFeatureIsOnProperty = DependencyProperty.RegisterAttached("HiddenIfFeatureIsOn",
             typeof(ExperimentalFeatures), typeof(UIElement), new PropertyMetadata(OnHiddenIfFeatureIsOnChanged));

        private static void OnHiddenIfFeatureIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element) || e.NewValue == null)
            {
                return;
            }

            // This is the inverse of VisibleIfFeatureIsOn and also disables: an active feature
            // gives Collapsed and disabled, an inactive one gives Visible and enabled. The API is
            // queried once for each of the two lines.
            element.Visibility = IsFeatureActive(e) ? Visibility.Collapsed : Visibility.Visible;
            element.IsEnabled = !IsFeatureActive(e);
        }

        public static ExperimentalFeatures GetHiddenIfFeatureIsOn(DependencyObject obj)
        {
            return (ExperimentalFeatures)obj.GetValue(HiddenIfFeatureIsOnProperty);
        }

        public static void SetHiddenIfFeatureIsOn(DependencyObject obj, ExperimentalFeatures value)
        {
            var previousValue = GetHiddenIfFeatureIsOn(obj);
            obj.SetValue(HiddenIfFeatureIsOnProperty, value);
            OnHiddenIfFeatureIsOnChanged(obj, new DependencyPropertyChangedEventArgs(HiddenIfFeatureIsOnProperty, previousValue, value));
        }

        public static readonly DependencyProperty DisabledIfFeatureIsOnProperty = DependencyProperty.RegisterAttached("DisabledIfFeatureIsOn",
            typeof(ExperimentalFeatures), typeof(UIElement), new PropertyMetadata(OnDisabledIfFeatureIsOnChanged));

        private static void OnDisabledIfFeatureIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element) || e.NewValue == null)
            {
                return;
            }

            // Visibility is left untouched; only IsEnabled follows the feature, and it becomes
            // false while the feature is active.
            element.IsEnabled = !IsFeatureActive(e);
        }

        public static ExperimentalFeatures GetDisabledIfFeatureIsOn(DependencyObject obj)
        {
            return (ExperimentalFeatures)obj.GetValue(DisabledIfFeatureIsOnProperty);
        }

        public static void SetDisabledIfFeatureIsOn(DependencyObject obj, ExperimentalFeatures value)
        {
            var previousValue = GetDisabledIfFeatureIsOn(obj);
            obj.SetValue(DisabledIfFeatureIsOnProperty, value);
            OnDisabledIfFeatureIsOnChanged(obj, new DependencyPropertyChangedEventArgs(DisabledIfFeatureIsOnProperty, previousValue, value));
        }

        /// <summary>
        /// All three handlers use this. It queries the singleton API on every call and caches
        /// nothing, so each run reflects the API's state at that moment.
        /// </summary>
        private static bool IsFeatureActive(DependencyPropertyChangedEventArgs e)
        {
            return ExperimentalFeatureAPI.Instance().GetIsActive((ExperimentalFeatures)e.NewValue);
        }
    }
}
