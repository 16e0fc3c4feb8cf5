/*
 * Drives a MapView that the platform shows at 1080 × 1920 pixels and checks that each Forms call
 * or property reaches the native MapView the renderer created. The areas covered are navigation
 * and its events, screen–map conversions, native gestures raised as Forms events, draw and layer
 * state, options, callouts and image export. Each test gets a fresh view pair from the
 * constructor, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xunit;
using Native = Esri.ArcGISRuntime.UI.Controls;
using Point = Xamarin.Forms.Point;

namespace GeoViews.Tests
{
    /// <summary>
    /// A MapView shown by the platform (1080 × 1920 pixels): moves, conversions, gestures, view state, options, callouts and export.
    /// </summary>
    public class MapViewTests : AndroidApp
    {
        private readonly MapView mapView;
        /// <summary>
        /// The native control behind mapView, kept to check what the Forms calls pushed to it.
        /// </summary>
        private readonly Native.MapView native;

        /// <summary>
        /// Show runs the renderer, so mapView is bound to native before any test body runs.
        /// </summary>
        public MapViewTests() => native = Show<Native.MapView>(mapView = new MapView());

        [Fact]
        public async Task NavigationMovesTheNativeView()
        {
            // Each of the nine moves below must raise NavigationCompleted and ViewpointChanged
            // exactly once.
            var completed = 0;
            var changed = 0;
            mapView.NavigationCompleted += (sender, e) => completed++;
            mapView.ViewpointChanged += (sender, e) => changed++;

            mapView.SetViewpoint(new Viewpoint(new MapPoint(1, 2), 5000));
            Assert.True(await mapView.SetViewpointAsync(new Viewpoint(new MapPoint(3, 4), 6000)));
            Assert.True(await mapView.SetViewpointAsync(new Viewpoint(new MapPoint(5, 6), 7000), TimeSpan.FromMilliseconds(5)));
            Assert.True(await mapView.SetViewpointAsync(new Viewpoint(new MapPoint(7, 8), 8000), TimeSpan.FromMilliseconds(5), AnimationCurve.EaseInOut));
            // After the timed, eased move, the view ends on that centre and scale.
            Assert.Equal((7, 8, 8000), Center(mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)));
            await mapView.SetViewpointCenterAsync(new MapPoint(10, 20));
            // A centre with no scale keeps the current scale, 8000.
            Assert.Equal((10, 20, 8000), Center(mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)));
            await mapView.SetViewpointCenterAsync(new MapPoint(30, 40), 9000);
            Assert.Equal((30, 40, 9000), Center(mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)));
            // This overload takes Y first and X second: (48, 11) gives X 11 and Y 48. The scale
            // 9000 is kept from the last move.
            await mapView.SetViewpointCenterAsync(48, 11);
            Assert.Equal((11, 48, 9000), Center(mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)));
            await mapView.SetViewpointCenterAsync(49, 12, 4000);
            Assert.Equal((12, 49, 4000), Center(mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)));
            await mapView.SetViewpointScaleAsync(3000);
            // Counts: SetViewpoint, three SetViewpointAsync, four SetViewpointCenterAsync and one
            // SetViewpointScaleAsync, nine in all.
            Assert.Equal(3000, mapView.MapScale);
            Assert.Equal(9, completed);
            Assert.Equal(9, changed);

            // 2000 × 1000 units with 40 pixels of padding in 1080 × 1920 pixels: 2 units a pixel.
            await mapView.SetViewpointGeometryAsync(new Envelope(0, 0, 2000, 1000), 40);
            Assert.Equal(2, mapView.UnitsPerPixel, 9);
            var visible = mapView.VisibleArea.Extent;
            // The centre is (1000, 500). The view spans 1080 × 2 = 2160 units across, giving 1000
            // ± 1080, that is −80..2080. It spans 1920 × 2 = 3840 units down, giving 500 ± 1920,
            // that is −1420..2420.
            Assert.Equal((-80, -1420, 2080, 2420), (visible.XMin, visible.YMin, visible.XMax, visible.YMax));
            var bounds = mapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry).TargetGeometry.Extent;
            // The bounding-geometry viewpoint has the same top-left corner as the visible area.
            Assert.Equal((visible.XMin, visible.YMax), (bounds.XMin, bounds.YMax));
            await mapView.SetViewpointGeometryAsync(new Envelope(0, 0, 1080, 1920));
            // With no padding, an envelope of 1080 × 1920 units fills the view exactly, so one
            // unit is one pixel.
            Assert.Equal(1, mapView.UnitsPerPixel, 9);

            await mapView.SetViewpointRotationAsync(30);
            Assert.Equal(30, mapView.MapRotation);
            // A bookmark moves to its own viewpoint, and no move is still running afterwards.
            await mapView.SetBookmarkAsync(new Bookmark("Harbour", new Viewpoint(new MapPoint(-5, 5), 2500)));
            Assert.Equal((-5, 5, 2500), Center(mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale)));
            Assert.False(mapView.IsNavigating);
        }

        [Fact]
        public async Task CancelledMoveReturnsFalseAndStaysPut()
        {
            mapView.SetViewpoint(new Viewpoint(new MapPoint(0, 0), 5000));

            // A 30-second animation is still running when checked, and cancelling makes the
            // awaited task return false. The scale stays 5000 instead of moving toward 1000.
            var move = mapView.SetViewpointAsync(new Viewpoint(new MapPoint(100, 100), 1000), TimeSpan.FromSeconds(30));
            Assert.True(mapView.IsNavigating);
            mapView.CancelSetViewpointOperations();

            Assert.False(await move);
            Assert.False(mapView.IsNavigating);
            Assert.Equal(5000, mapView.MapScale);
        }

        [Fact]
        public void ScreenAndLocationConvertBothWays()
        {
            // With a rotation of 30 degrees, the centre pixel still maps to the viewpoint centre
            // (500, 300). The far pixel must come back through the rotation to within 2 decimals.
            mapView.SetViewpoint(new Viewpoint(new MapPoint(500, 300), 10000, 30));

            var center = mapView.ScreenToLocation(new Point(540, 960));
            var back = mapView.LocationToScreen(mapView.ScreenToLocation(new Point(100, 1700)));

            Assert.Equal(500, center.X, 6);
            Assert.Equal(300, center.Y, 6);
            Assert.Equal(100, back.X, 2);
            Assert.Equal(1700, back.Y, 2);
        }

        [Fact]
        public void GesturesOnTheNativeViewRaiseTheFormsEvents()
        {
            mapView.SetViewpoint(new Viewpoint(new MapPoint(0, 0), 10000));
            var raised = new List<string>();
            object tapSender = null;
            GeoViewInputEventArgs tap = null;
            // Only the tap handler sets Handled, which is what lets the native Tap report true.
            mapView.GeoViewTapped += (sender, e) => (tapSender, tap, e.Handled) = (sender, e, true);
            mapView.GeoViewDoubleTapped += (sender, e) => raised.Add("double tap at " + e.Position);
            mapView.GeoViewHolding += (sender, e) => raised.Add("holding at " + e.Position);

            // The double tap and long press handlers leave Handled unset, so those native calls
            // return false.
            Assert.True(native.Tap(new PointF(640, 960)));
            Assert.False(native.DoubleTap(new PointF(1, 2)));
            Assert.False(native.LongPress(new PointF(3, 4)));

            Assert.Same(mapView, tapSender);
            Assert.Equal(new Point(640, 960), tap.Position);
            // Pixel 640 is 100 px right of the centre pixel 540, and the centre is at 0 with no
            // rotation. So X = 100 × UnitsPerPixel.
            Assert.Equal(100 * mapView.UnitsPerPixel, tap.Location.X, 6);
            Assert.Equal(new[] { "double tap at " + new Point(1, 2), "holding at " + new Point(3, 4) }, raised);
        }

        [Fact]
        public void ViewStateFollowsTheNativeView()
        {
            var statuses = new List<DrawStatus>();
            var layers = new List<Layer>();
            var properties = new List<string>();
            var spatialReferenceChanges = 0;
            mapView.DrawStatusChanged += (sender, e) => statuses.Add(e.Status);
            mapView.LayerViewStateChanged += (sender, e) => layers.Add(e.Layer);
            mapView.SpatialReferenceChanged += (sender, e) => spatialReferenceChanges++;
            mapView.PropertyChanged += (sender, e) => properties.Add(e.PropertyName);
            var roads = new Layer { Attribution = "Roads office" };
            var parks = new Layer { Attribution = "Parks trust" };
            var map = new Map { SpatialReference = new SpatialReference(3857) };
            map.OperationalLayers.Add(roads);
            map.OperationalLayers.Add(parks);

            // Setting Map is what triggers the draw, layer-state and spatial-reference events
            // below.
            mapView.Map = map;
            mapView.WrapAroundMode = WrapAroundMode.Disabled;

            // One draw runs from InProgress to Completed, and each operational layer reports its
            // state once, in layer order.
            Assert.Equal(new[] { DrawStatus.InProgress, DrawStatus.Completed }, statuses);
            Assert.Equal(DrawStatus.Completed, mapView.DrawStatus);
            Assert.Equal(new[] { roads, parks }, layers);
            Assert.Equal(LayerViewStatus.Active, mapView.GetLayerViewState(parks).Status);
            Assert.Equal(1, spatialReferenceChanges);
            Assert.Equal(3857, mapView.SpatialReference.Wkid);
            // The attributions are joined in layer order with ", ".
            Assert.Equal("Roads office, Parks trust", mapView.AttributionText);
            Assert.False(mapView.IsWrapAroundEnabled);
            // Subset checks that all four of these names were raised; other properties may be
            // raised as well.
            Assert.Subset(new HashSet<string>(properties), new HashSet<string> { "Map", "SpatialReference", "AttributionText", "DrawStatus" });
        }

        [Fact]
        public void MapOptionsReachTheNativeView()
        {
            // Before any assignment, the Forms view exposes the native view's own LocationDisplay
            // and SketchEditor instances.
            Assert.Same(native.LocationDisplay, mapView.LocationDisplay);
            Assert.Same(native.SketchEditor, mapView.SketchEditor);

            mapView.WrapAroundMode = WrapAroundMode.Disabled;
            mapView.Labeling = new ViewLabelProperties();
            mapView.SketchEditor = new SketchEditor();
            mapView.BackgroundGrid = new BackgroundGrid();
            mapView.Grid = new Grid();
            mapView.InteractionOptions = new MapViewInteractionOptions();

            // Each option is passed by reference, so the native view holds the same instances.
            Assert.Equal(WrapAroundMode.Disabled, native.WrapAroundMode);
            Assert.Same(mapView.Labeling, native.Labeling);
            Assert.Same(mapView.SketchEditor, native.SketchEditor);
            Assert.Same(mapView.BackgroundGrid, native.BackgroundGrid);
            Assert.Same(mapView.Grid, native.Grid);
            Assert.Same(mapView.InteractionOptions, native.InteractionOptions);
        }

        [Fact]
        public void CalloutsShowAtTheElementOrWhereTapped()
        {
            mapView.SetViewpoint(new Viewpoint(new MapPoint(50, 60), 10000));
            var definition = new CalloutDefinition("Bus stop");

            // For a point geometry, the callout sits on the point itself, and the screen point (0,
            // 0) is ignored.
            mapView.ShowCalloutForGeoElement(new Graphic(new MapPoint(7, 8)), new Point(0, 0), definition);
            Assert.Equal((7, 8), (native.CalloutLocation.X, native.CalloutLocation.Y));
            Assert.Same(definition, native.CalloutDefinition);
            // For an envelope, the callout goes where tapped. Pixel (540, 960) is the centre, so
            // it lands at the viewpoint centre (50, 60).
            mapView.ShowCalloutForGeoElement(new Graphic(new Envelope(0, 0, 1, 1)), new Point(540, 960), definition);
            Assert.Equal((50, 60), (native.CalloutLocation.X, native.CalloutLocation.Y));
            mapView.ShowCalloutAt(new MapPoint(1, 2), definition);
            Assert.Equal((1, 2), (native.CalloutLocation.X, native.CalloutLocation.Y));
            Assert.True(mapView.IsCalloutVisible);

            mapView.DismissCallout();
            Assert.False(mapView.IsCalloutVisible);
        }

        [Fact]
        public async Task ExportedImageHasTheViewsPixelSize()
        {
            // With no options, the export has the view's pixel size.
            var image = await mapView.ExportImageAsync();

            Assert.Equal((1080, 1920), (image.Width, image.Height));
        }

        /// <summary>
        /// The cast to MapPoint holds only for CenterAndScale viewpoints, so this is only called on
        /// those.
        /// </summary>
        private static (double X, double Y, double Scale) Center(Viewpoint viewpoint)
        {
            var center = (MapPoint)viewpoint.TargetGeometry;
            return (center.X, center.Y, viewpoint.TargetScale);
        }
    }
}
