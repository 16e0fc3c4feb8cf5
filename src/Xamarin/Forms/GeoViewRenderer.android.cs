[assembly: global::Xamarin.Forms.ExportRenderer(typeof(Esri.ArcGISRuntime.Xamarin.Forms.GeoView), typeof(Esri.ArcGISRuntime.Xamarin.Forms.GeoViewRenderer))]

namespace Esri.ArcGISRuntime.Xamarin.Forms
{
    using Esri.ArcGISRuntime.UI.Controls;
    using global::Xamarin.Forms.Platform.Android;
    using AndroidUIControls = Esri.ArcGISRuntime.UI.Controls;

    /// <summary>
    /// Provides a mechanism to render instances of <see cref="GeoView" /> with the Xamarin.Forms framework.
    /// </summary>
    /// <seealso cref="global::Xamarin.Forms.Platform.Android.ViewRenderer{GeoView, AndroidUIControls.GeoView}" />
    internal class GeoViewRenderer : ViewRenderer<GeoView, AndroidUIControls.GeoView>
    {
        /// <summary>
        /// Called when the element this renderer is attached to changes.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<GeoView> e)
        {
            // The base call runs first so that Control reflects any native control set earlier.
            // That keeps the check below from replacing it.
            base.OnElementChanged(e);

            // The native control is set only once, from the element's own wrapped view. It is
            // never created here. A null new element passes null.
            if (Control == null)
                SetNativeControl(e.NewElement?.NativeGeoView);
        }

        /// <summary>
        /// Gets a value indicating whether to manages native control lifetime.
        /// </summary>
        /// <value><c>true</c> if manages native control lifetime; otherwise, <c>false</c>.</value>
        protected override bool ManageNativeControlLifetime => false;
    }
}
