/*
 * Checks that Xamarin.Forms resolves GeoView to GeoViewRenderer and that each renderer's native
 * view holds what the Forms element held. It also checks that the common GeoView options begin as
 * the native view's values and that later assignments reach the native view. For ViewInsets, the
 * screen density set just before the assignment drives the conversion to pixels.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Native = Esri.ArcGISRuntime.UI.Controls;

namespace GeoViews.Tests
{
    /// <summary>
    /// The platform shows the views through GeoViewRenderer, and the common options reach the native view.
    /// </summary>
    public class RendererTests : AndroidApp
    {
        [Fact]
        public void RendererShowsTheElementsNativeViewAndLeavesItAlive()
        {
            // The handler is looked up by the GeoView base type, so MapView and SceneView share
            // one renderer type.
            Assert.Equal("GeoViewRenderer", Registrar.Registered.GetHandlerType(typeof(GeoView)).Name);
            var map = new Map();
            var mapView = new MapView { Map = map };
            var sceneView = new SceneView();

            var mapRenderer = Platform.CreateRendererWithContext(mapView, Application.Context);
            var sceneRenderer = Platform.CreateRendererWithContext(sceneView, Application.Context);

            Assert.Equal("GeoViewRenderer", mapRenderer.GetType().Name);
            Assert.Same(map, ((Native.MapView)mapRenderer.View).Map);
            Assert.IsType<Native.SceneView>(sceneRenderer.View);
            // The native view takes the full 1080 × 1920 screen.
            Assert.Equal((1080, 1920), (sceneRenderer.View.Width, sceneRenderer.View.Height));
            // Disposing the renderer leaves the native view's Java handle non-zero, so the view
            // stays usable.
            mapRenderer.Dispose();
            Assert.NotEqual(IntPtr.Zero, mapRenderer.View.Handle);
        }

        [Fact]
        public void CommonOptionsStartAsTheNativeViewsAndArePushedToIt()
        {
            var mapView = new MapView();
            var native = Show<Native.MapView>(mapView);
            // Before assignment, the Forms property is the native view's own overlay collection.
            Assert.Same(native.GraphicsOverlays, mapView.GraphicsOverlays);
            Assert.True(mapView.IsAttributionTextVisible);

            var overlays = new GraphicsOverlayCollection();
            var timeExtent = new TimeExtent(DateTimeOffset.UnixEpoch, DateTimeOffset.UnixEpoch.AddDays(1));
            mapView.GraphicsOverlays = overlays;
            mapView.IsAttributionTextVisible = false;
            mapView.TimeExtent = timeExtent;
            // The density is set before ViewInsets, because the conversion to pixels uses the
            // density current at assignment.
            Application.Context.GetSystemService(Android.Content.Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Density = 2.625f;
            mapView.ViewInsets = new Xamarin.Forms.Thickness(1, 10.5, 4, 0);

            Assert.Same(overlays, native.GraphicsOverlays);
            Assert.False(native.IsAttributionTextVisible);
            Assert.Same(timeExtent, native.TimeExtent);
            // Insets are multiplied by 2.625 and truncated. Left is 1 → 2.625 → 2, top 10.5 →
            // 27.5625 → 27 and right 4 → 10.5 → 10. Bottom stays 0.
            Assert.Equal((2, 27, 10, 0), native.ViewInsets);
        }
    }
}
