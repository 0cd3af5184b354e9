/*
 * Declares a Xamarin.Forms view that carries three bindable settings for a banner ad: the ad unit
 * id, a large-size flag and a hide-while-loading flag. The class draws nothing itself and holds no
 * logic beyond storing these values.
 */
using Xamarin.Forms;
 
namespace VideokeSB.CustomControls
{
    public class GoogleBannerAd : View
    {
        /// <summary>
        /// Defaults to an empty string and binds one way, from the source into this view.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty =
        BindableProperty.Create("AdUnitIdProperty", typeof(string), typeof(GoogleBannerAd), string.Empty,BindingMode.OneWay);
        public static readonly BindableProperty IsLargeProperty =
        BindableProperty.Create("IsLargeProperty", typeof(bool), typeof(GoogleBannerAd), default(bool), BindingMode.OneWay);
        /// <summary>
        /// Defaults to false, as does IsLarge.
        /// </summary>
        public static readonly BindableProperty HideWhenLoadingProperty =
        BindableProperty.Create("HideWhenLoadingProperty", typeof(bool), typeof(GoogleBannerAd), false, BindingMode.OneWay);
        /// <summary>
        /// Each wrapper goes through GetValue/SetValue, so values set in code and values from
        /// bindings share one store.
        /// </summary>
        public string AdUnitId
        {
            get
            {
                return (string)GetValue(AdUnitIdProperty);
            }
            set
            {
                SetValue(AdUnitIdProperty, value);
            }
        }
        public bool IsLarge
        {
            get
            {
                return (bool)GetValue(IsLargeProperty);
            }
            set
            {
                SetValue(IsLargeProperty, value);
            }
        }
        public bool HideWhenLoading
        {
            get
            {
                return (bool)GetValue(HideWhenLoadingProperty);
            }
            set
            {
                SetValue(HideWhenLoadingProperty, value);
            }
        }

    }
}
