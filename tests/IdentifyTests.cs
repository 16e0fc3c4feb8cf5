/*
 * Places three graphics at set pixel offsets from the screen centre of a shown MapView. Each
 * graphic is both an overlay graphic and a layer element. The tests check that identify on
 * overlays and on layers returns just those within the pixel tolerance, keeps to the result limit
 * and stops on a cancelled token. The constructor also puts far into its own overlay and layer,
 * added before the shared ones. The calls over many sources can then show the order of sources and
 * that sources with no hits are dropped.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xamarin.Forms;
using Xunit;
using Native = Esri.ArcGISRuntime.UI.Controls;

namespace GeoViews.Tests
{
    /// <summary>
    /// Identify finds the graphics and layer elements within the tolerance, in pixels, of a screen point.
    /// </summary>
    public class IdentifyTests : AndroidApp
    {
        /// <summary>
        /// The centre pixel of the 1080 × 1920 view, so its location is the viewpoint centre (0,
        /// 0).
        /// </summary>
        private static readonly Point At = new Point(540, 960);
        private readonly MapView mapView;
        private readonly GraphicsOverlay overlay = new GraphicsOverlay();
        private readonly Layer layer = new Layer();
        /// <summary>
        /// At tolerance 10 the expected hits are centre and near but not far; with a limit of 1,
        /// only centre.
        /// </summary>
        private readonly Graphic centre, near, far;

        public IdentifyTests()
        {
            // The view must be shown, with a Map and a viewpoint, before ScreenToLocation can
            // place the graphics at pixel positions.
            Show<Native.MapView>(mapView = new MapView { Map = new Map() });
            mapView.SetViewpoint(new Viewpoint(new MapPoint(0, 0), 10000));
            centre = new Graphic(mapView.ScreenToLocation(At));
            // near is 5 px right and 6 px down, about 7.8 px from At: inside 10 but outside 5. far
            // is 11 px right: outside 10 but inside 12.
            near = new Graphic(mapView.ScreenToLocation(new Point(545, 966)));
            far = new Graphic(mapView.ScreenToLocation(new Point(551, 960)));
            foreach (var graphic in new[] { centre, near, far })
            {
                overlay.Graphics.Add(graphic);
                layer.Elements.Add(graphic);
            }
            // far is also added to a second overlay and layer, inserted ahead of the shared ones,
            // so the calls over many sources list those first.
            var farOverlay = new GraphicsOverlay();
            var farLayer = new Layer();
            farOverlay.Graphics.Add(far);
            farLayer.Elements.Add(far);
            mapView.GraphicsOverlays.Add(farOverlay);
            mapView.GraphicsOverlays.Add(overlay);
            mapView.Map.OperationalLayers.Add(farLayer);
            mapView.Map.OperationalLayers.Add(layer);
        }

        [Fact]
        public async Task IdentifyFindsWhatLiesWithinTheTolerance()
        {
            Assert.Equal(new[] { centre, near }, (await mapView.IdentifyGraphicsOverlayAsync(overlay, At, 10, false)).Graphics);
            Assert.Equal(new[] { centre }, (await mapView.IdentifyGraphicsOverlayAsync(overlay, At, 10, false, 1)).Graphics);
            // At tolerance 10 farOverlay has no hit, so only the shared overlay comes back, and
            // Single() checks that.
            var overlays = await mapView.IdentifyGraphicsOverlaysAsync(At, 10, false);
            Assert.Same(overlay, overlays.Single().GraphicsOverlay);
            Assert.Equal(new[] { centre, near }, overlays.Single().Graphics);
            // Tolerance 12 reaches far, and a limit of 1 keeps one graphic per overlay, in the
            // order they were added. farOverlay yields far, and the shared overlay yields centre.
            Assert.Equal(new[] { far, centre }, (await mapView.IdentifyGraphicsOverlaysAsync(At, 12, false, 1)).Select(result => result.Graphics.Single()));

            Assert.Equal(new[] { centre, near }, (await mapView.IdentifyLayerAsync(layer, At, 10, false)).GeoElements);
            Assert.Equal(new[] { centre }, (await mapView.IdentifyLayerAsync(layer, At, 10, false, 1)).GeoElements);
            // With tolerance 5, near at about 7.8 px falls outside, leaving only centre.
            Assert.Equal(new[] { centre }, (await mapView.IdentifyLayerAsync(layer, At, 5, false, CancellationToken.None)).GeoElements);
            var layers = await mapView.IdentifyLayersAsync(At, 10, false);
            Assert.Same(layer, layers.Single().LayerContent);
            Assert.Equal(new[] { centre, near }, layers.Single().GeoElements);
            Assert.Equal(new[] { far, centre }, (await mapView.IdentifyLayersAsync(At, 12, false, 1, CancellationToken.None)).Select(result => result.GeoElements.Single()));
        }

        [Fact]
        public async Task CancelledIdentifyIsCancelled()
        {
            // The token is cancelled before the call, so each identify must end as cancelled
            // rather than return results.
            using var cancelled = new CancellationTokenSource();
            cancelled.Cancel();

            await Assert.ThrowsAnyAsync<TaskCanceledException>(() => mapView.IdentifyLayerAsync(layer, At, 10, false, cancelled.Token));
            await Assert.ThrowsAnyAsync<TaskCanceledException>(() => mapView.IdentifyLayersAsync(At, 10, false, 1, cancelled.Token));
        }
    }
}
