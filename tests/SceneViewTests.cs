/*
 * Drives a SceneView that the platform shows at 1080 × 1920 pixels and checks that camera moves
 * land on the native SceneView. It checks screen–surface–screen conversions with their visibility
 * results. Scene options must start from the native view's values and, once set, be pushed to it,
 * with the Forms colour turned into a native colour.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.GeoAnalysis;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xamarin.Forms;
using Xunit;
using Native = Esri.ArcGISRuntime.UI.Controls;

namespace GeoViews.Tests
{
    /// <summary>
    /// A SceneView shown by the platform (1080 × 1920 pixels): camera moves, conversions and scene options.
    /// </summary>
    public class SceneViewTests : AndroidApp
    {
        private readonly SceneView sceneView;
        private readonly Native.SceneView native;

        /// <summary>
        /// The constructor shows a fresh view pair for each test. Each test reads both the Forms
        /// and the native camera.
        /// </summary>
        public SceneViewTests() => native = Show<Native.SceneView>(sceneView = new SceneView());

        [Fact]
        public async Task CameraMovesTheNativeView()
        {
            // The synchronous camera move takes effect at once. Z is compared to 6 places, since
            // heights may not come back exact.
            sceneView.SetViewpointCamera(new Camera(new MapPoint(10, 20, 5000), 45, 0, 0));
            Assert.Equal((10, 20, 45), (sceneView.Camera.Location.X, sceneView.Camera.Location.Y, sceneView.Camera.Heading));
            Assert.Equal(5000, sceneView.Camera.Location.Z, 6);

            // The awaited move returns true on completion, and the native camera already holds the
            // new location and heading.
            Assert.True(await sceneView.SetViewpointCameraAsync(new Camera(new MapPoint(30, 40, 6000), 90, 0, 0)));
            Assert.Equal((30, 40, 90), (native.Camera.Location.X, native.Camera.Location.Y, native.Camera.Heading));
            Assert.True(await sceneView.SetViewpointCameraAsync(new Camera(new MapPoint(50, 60, 7000), 0, 0, 0), TimeSpan.FromMilliseconds(5)));
            Assert.Equal(7000, sceneView.Camera.Location.Z, 6);

            // A new controller is passed through by reference.
            sceneView.CameraController = new CameraController();
            Assert.Same(sceneView.CameraController, native.CameraController);
        }

        [Fact]
        public async Task ScreenAndLocationConvertBothWays()
        {
            // With heading, pitch and roll all 0, the centre pixel must fall on the base surface
            // at the camera's (100, 200).
            sceneView.SetViewpointCamera(new Camera(new MapPoint(100, 200, 3000), 0, 0, 0));

            var center = sceneView.ScreenToBaseSurface(new Point(540, 960));
            var location = await sceneView.ScreenToLocationAsync(new Point(10, 20));
            var back = sceneView.LocationToScreen(location, out var visibility);
            // A point 100000 units along X lies well outside this view, so it is reported
            // NotVisible.
            sceneView.LocationToScreen(new MapPoint(100000, 200), out var offView);

            Assert.Equal((100, 200), (Math.Round(center.X, 6), Math.Round(center.Y, 6)));
            Assert.Equal((10, 20), (Math.Round(back.X, 2), Math.Round(back.Y, 2)));
            // The overload without a visibility output gives the same screen point.
            Assert.Equal(back, sceneView.LocationToScreen(location));
            Assert.Equal(LocationVisibility.Visible, visibility);
            Assert.Equal(LocationVisibility.NotVisible, offView);
        }

        [Fact]
        public void SceneOptionsStartAsTheNativeViewsAndReachIt()
        {
            Assert.Equal(native.SunTime, sceneView.SunTime);
            // The starting colour is compared with the native RGB at full opacity, since the Forms
            // colour is built with alpha 255.
            Assert.Equal(Color.FromRgba(native.AmbientLightColor.R, native.AmbientLightColor.G, native.AmbientLightColor.B, 255), sceneView.AmbientLightColor);
            Assert.Same(native.AnalysisOverlays, sceneView.AnalysisOverlays);

            sceneView.AtmosphereEffect = AtmosphereEffect.Realistic;
            sceneView.SunLighting = LightingMode.LightAndShadows;
            sceneView.SunTime = new DateTimeOffset(2026, 6, 21, 18, 0, 0, TimeSpan.Zero);
            // Forms channels run from 0 to 1 and are scaled by 255 and truncated. Alpha is 0.75 →
            // 191.25 → 191, red 1 → 255, green 0.5 → 127.5 → 127 and blue 0.25 → 63.75 → 63.
            sceneView.AmbientLightColor = new Color(1, 0.5, 0.25, 0.75);
            sceneView.AnalysisOverlays = new AnalysisOverlayCollection();
            sceneView.InteractionOptions = new SceneViewInteractionOptions();

            Assert.Equal(AtmosphereEffect.Realistic, native.AtmosphereEffect);
            Assert.Equal(LightingMode.LightAndShadows, native.SunLighting);
            Assert.Equal(sceneView.SunTime, native.SunTime);
            Assert.Equal(System.Drawing.Color.FromArgb(191, 255, 127, 63), native.AmbientLightColor);
            // Overlay and interaction objects reach the native view as the same instances.
            Assert.Same(sceneView.AnalysisOverlays, native.AnalysisOverlays);
            Assert.Same(sceneView.InteractionOptions, native.InteractionOptions);
        }
    }
}
