// The Android app's part, and no more: start Xamarin.Forms, load a page with a map and a scene from XAML,
// show both through their renderers, then move the map, tap it and identify the graphic tapped.
using System;
using System.Linq;
using Android.Graphics;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Xaml;
using Application = Android.App.Application;
using Native = Esri.ArcGISRuntime.UI.Controls;

// Forms has to be initialized before the XAML is loaded, and type converters turn the Map and
// Scene attribute strings into models. Each shared view then gets its native view from a renderer,
// and the remaining steps drive the map view in order. The tap handler stores the screen position
// in a local that the later identify call reads, so the tap must come after subscribing and before
// identifying.
Forms.Init(Application.Context, null);
var page = new ContentPage().LoadFromXaml(@"
<ContentPage xmlns=""http://xamarin.com/schemas/2014/forms""
             xmlns:x=""http://schemas.microsoft.com/winfx/2009/xaml""
             xmlns:esri=""clr-namespace:Esri.ArcGISRuntime.Xamarin.Forms;assembly=GeoViews"">
  <StackLayout>
    <esri:MapView x:Name=""mapView"" Map=""https://www.example.com/maps/harbour"" />
    <esri:SceneView x:Name=""sceneView"" Scene=""https://www.example.com/scenes/harbour"" />
  </StackLayout>
</ContentPage>");
var mapView = page.FindByName<MapView>("mapView");
var sceneView = page.FindByName<SceneView>("sceneView");
// The casts assume each renderer's view is the native map or scene view; any other view throws
// InvalidCastException.
var nativeMapView = (Native.MapView)Platform.CreateRendererWithContext(mapView, Application.Context).View;
var nativeSceneView = (Native.SceneView)Platform.CreateRendererWithContext(sceneView, Application.Context).View;
Console.WriteLine($"Map: {nativeMapView.Map.Uri} in {nativeMapView.Width} x {nativeMapView.Height} pixels");
Console.WriteLine($"Scene: {nativeSceneView.Scene.Uri}");

await mapView.SetViewpointCenterAsync(new MapPoint(1000, 2000), 25000);
// A center-and-scale viewpoint carries its centre point as the target geometry, so the cast to
// MapPoint holds.
var center = (MapPoint)mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetGeometry;
Console.WriteLine($"Moved to ({center.X}, {center.Y}) at 1:{mapView.MapScale}");

var overlay = new GraphicsOverlay();
overlay.Graphics.Add(new Graphic(new MapPoint(1100, 1900)));
mapView.GraphicsOverlays.Add(overlay);
var tapped = Point.Zero;
mapView.GeoViewTapped += (sender, e) =>
{
    Console.WriteLine($"Tapped at {e.Position}, map location ({e.Location.X:F1}, {e.Location.Y:F1})");
    tapped = e.Position;
    e.Handled = true;
};
var graphicOnScreen = mapView.LocationToScreen(new MapPoint(1100, 1900));
// The tap lands 2 pixels right of and 3 pixels above the graphic, about 3.6 pixels away (the
// square root of 4 plus 9), inside the 10-pixel tolerance used below.
nativeMapView.Tap(new PointF((float)graphicOnScreen.X + 2, (float)graphicOnScreen.Y - 3));

var found = (await mapView.IdentifyGraphicsOverlayAsync(overlay, tapped, 10, false)).Graphics;
Console.WriteLine($"Identify found {found.Count} graphic(s): " + string.Join(", ", found.Select(graphic => (MapPoint)graphic.Geometry).Select(point => $"({point.X}, {point.Y})")));
