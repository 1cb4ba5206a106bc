using System.Windows;
using Velnonor.Licensing.ExperimentalFeatures;

namespace Velnonor.Licensing.UI.Behaviors
{
    /// <summary>
    /// Attached properties that show, hide or disable an element according to a named experimental
    /// feature switch.
    /// </summary>
    public class ExperimentalFeatureBehavior
    {
        /// <summary>
        /// One instance is shared by every element. Feature state is read only when a property
        /// value is set.
        /// </summary>
        private static ExperimentalFeature _experimentalFeatures = new();

        /// <summary>
        /// The <see cref="VisibleIfFeatureIsOnProperty"/> when the value IsOn internally then the <see cref="UIElement"/> visibility converted on <see cref="Visibility.Visible"/> when the feature is set to OFF the UIElement it is <see cref="Visibility.Collapsed"/>
        /// </summary>
        public static readonly DependencyProperty VisibleIfFeatureIsOnProperty =
            DependencyProperty.RegisterAttached("VisibleIfFeatureIsOn", typeof(ExperimentalFeaturesNames), typeof(UIElement), new PropertyMetadata(OnVisibleIfFeatureIsOnChanged));

        private static void OnVisibleIfFeatureIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Objects that are not UIElements are left untouched.
            if (d is not UIElement frameworkElement || e.NewValue == null)
                return;

            // This snapshots the feature state at set time. Toggling the feature later does not
            // update the element.
            frameworkElement.Visibility = IsFeatureActive(e) ? Visibility.Visible : Visibility.Collapsed;
        }

        public static ExperimentalFeaturesNames GetVisibleIfFeatureIsOn(DependencyObject obj)
        {
            return (ExperimentalFeaturesNames)obj.GetValue(VisibleIfFeatureIsOnProperty);
        }

        public static void SetVisibleIfFeatureIsOn(DependencyObject obj, ExperimentalFeaturesNames value)
        {
            // The old value is read before storing so the change arguments carry both values.
            var oldValue = GetVisibleIfFeatureIsOn(obj);

            obj.SetValue(VisibleIfFeatureIsOnProperty, value);

            OnVisibleIfFeatureIsOnChanged(obj, new DependencyPropertyChangedEventArgs(VisibleIfFeatureIsOnProperty, oldValue, value));
        }


        /// <summary>
        /// The <see cref="HiddenIfFeatureIsOnProperty"/> when the value IsOn internally then the <see cref="UIElement"/> visibility converted is <see cref="Visibility.Collapsed"/> and the element is not <see cref="UIElement.IsEnabled"/> is set to false when the feature is set to OFF the UIElement it is <see cref="Visibility.Visible"/>
        /// </summary>
        public static readonly DependencyProperty HiddenIfFeatureIsOnProperty =
            DependencyProperty.RegisterAttached("HiddenIfFeatureIsOn", typeof(ExperimentalFeaturesNames), typeof(UIElement), new PropertyMetadata(OnHiddenIfFeatureIsOnChanged));

        private static void OnHiddenIfFeatureIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not UIElement frameworkElement || e.NewValue == null)
                return;

            // Visibility and IsEnabled are both overwritten as local values. When the feature is
            // off, the element is re-enabled whatever IsEnabled it had before.
            frameworkElement.Visibility = IsFeatureActive(e) ? Visibility.Collapsed : Visibility.Visible;
            frameworkElement.IsEnabled = !IsFeatureActive(e);
        }

        public static ExperimentalFeaturesNames GetHiddenIfFeatureIsOn(DependencyObject obj)
        {
            return (ExperimentalFeaturesNames)obj.GetValue(HiddenIfFeatureIsOnProperty);
        }

        public static void SetHiddenIfFeatureIsOn(DependencyObject obj, ExperimentalFeaturesNames value)
        {
            var oldValue = GetHiddenIfFeatureIsOn(obj);

            obj.SetValue(HiddenIfFeatureIsOnProperty, value);

            OnHiddenIfFeatureIsOnChanged(obj, new DependencyPropertyChangedEventArgs(HiddenIfFeatureIsOnProperty, oldValue, value));
        }


        /// <summary>
        /// The <see cref="DisabledIfFeatureIsOnProperty"/> when the value IsOn internally then the <see cref="UIElement"/> is not <see cref="UIElement.IsEnabled"/> is set to false when the feature is set to OFF the UIElement it is <see cref="UIElement.IsEnabled"/> is set to true
        /// </summary>
        public static readonly DependencyProperty DisabledIfFeatureIsOnProperty =
            DependencyProperty.RegisterAttached("DisabledIfFeatureIsOn", typeof(ExperimentalFeaturesNames), typeof(UIElement), new PropertyMetadata(OnDisabledIfFeatureIsOnChanged));

        private static void OnDisabledIfFeatureIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not UIElement frameworkElement || e.NewValue == null)
                return;

            // Only IsEnabled changes; visibility is left as it was.
            frameworkElement.IsEnabled = !IsFeatureActive(e);
        }

        public static ExperimentalFeaturesNames GetDisabledIfFeatureIsOn(DependencyObject obj)
        {
            return (ExperimentalFeaturesNames)obj.GetValue(DisabledIfFeatureIsOnProperty);
        }

        public static void SetDisabledIfFeatureIsOn(DependencyObject obj, ExperimentalFeaturesNames value)
        {
            var oldValue = GetDisabledIfFeatureIsOn(obj);

            obj.SetValue(DisabledIfFeatureIsOnProperty, value);

            OnDisabledIfFeatureIsOnChanged(obj, new DependencyPropertyChangedEventArgs(DisabledIfFeatureIsOnProperty, oldValue, value));
        }

        private static bool IsFeatureActive(DependencyPropertyChangedEventArgs e)
        {
            // A value of another type counts as inactive: VisibleIfFeatureIsOn then collapses the
            // element, and the other two properties show and enable it.
            if (e.NewValue is not ExperimentalFeaturesNames)
            {
                return false;
            }

            return _experimentalFeatures.GetIsActive((ExperimentalFeaturesNames)e.NewValue);
        }
    }
}
