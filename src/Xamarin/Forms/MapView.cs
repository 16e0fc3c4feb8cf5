using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Esri.ArcGISRuntime.Xamarin.Forms
{
  /// <summary>
  /// Lets XAML content inside a MapView element set the Map property directly, without a property
  /// element.
  /// </summary>
  [ContentProperty("Map")]
  public class MapView : GeoView
  {
    /// <summary>
    /// One-way bindable wrapper for the native map; every change is pushed to the native view by
    /// OnMapChanged.
    /// </summary>
    public static readonly BindableProperty MapProperty =
        BindableProperty.Create(
            nameof(MapView.Map),
            typeof(Map),
            typeof(MapView),
            default(Map),
            BindingMode.OneWay,
            propertyChanged: MapView.OnMapChanged);

    public static readonly BindableProperty WrapAroundModeProperty =
        BindableProperty.Create(
            nameof(MapView.WrapAroundMode),
            typeof(WrapAroundMode),
            typeof(MapView),
            default(WrapAroundMode),
            BindingMode.OneWay,
            propertyChanged: MapView.OnWrapAroundModeChanged);

    public static readonly BindableProperty LabelingProperty =
        BindableProperty.Create(
            nameof(MapView.Labeling),
            typeof(ViewLabelProperties),
            typeof(MapView),
            null,
            BindingMode.OneWay,
            propertyChanged: MapView.OnLabelingChanged);

    public static readonly BindableProperty LocationDisplayProperty =
        BindableProperty.Create(
            nameof(MapView.LocationDisplay),
            typeof(LocationDisplay),
            typeof(MapView),
            default(LocationDisplay),
            BindingMode.OneWay,
            propertyChanged: MapView.OnLocationDisplayChanged);

    public static readonly BindableProperty SketchEditorProperty =
       BindableProperty.Create(
           nameof(MapView.SketchEditor),
           typeof(SketchEditor),
           typeof(MapView),
           default(SketchEditor),
           BindingMode.OneWay,
           propertyChanged: MapView.OnSketchEditorPropertyChanged);

    public static readonly BindableProperty BackgroundGridProperty =
      BindableProperty.Create(
          nameof(MapView.BackgroundGrid),
          typeof(BackgroundGrid),
          typeof(MapView),
          default(BackgroundGrid),
          BindingMode.OneWay,
          propertyChanged: MapView.OnBackgroundGridPropertyChanged);

    public static readonly BindableProperty GridProperty =
      BindableProperty.Create(
          nameof(MapView.Grid),
          typeof(Esri.ArcGISRuntime.UI.Grid),
          typeof(MapView),
          default(Esri.ArcGISRuntime.UI.Grid),
          BindingMode.OneWay,
          propertyChanged: MapView.OnGridPropertyChanged);

    public static readonly BindableProperty InteractionOptionsProperty =
      BindableProperty.Create(
          nameof(MapView.InteractionOptions),
          typeof(MapViewInteractionOptions),
          typeof(MapView),
          default(MapViewInteractionOptions),
          BindingMode.OneWay,
          propertyChanged: MapView.OnInteractionOptionsPropertyChanged);

    /// <summary>
    /// Null when the base view holds something other than a native MapView; the constructor always
    /// passes one, so it is non-null for instances built here.
    /// </summary>
    internal Esri.ArcGISRuntime.UI.Controls.MapView NativeMapView => this.NativeGeoView as Esri.ArcGISRuntime.UI.Controls.MapView;

    /// <summary>
    /// The native view is created first and handed to the base class, so NativeMapView is ready by
    /// the time the constructor body runs.
    /// </summary>
    public MapView() : base(new Esri.ArcGISRuntime.UI.Controls.MapView())
    {
      // Mirrors the native view's own LocationDisplay and SketchEditor into the bindable
      // properties so bindings read the live objects. OnLocationDisplayChanged is empty, so this
      // write pushes nothing back.
      SetValue(MapView.LocationDisplayProperty, this.NativeMapView.LocationDisplay);
      // Setting this runs OnSketchEditorPropertyChanged, which assigns the same editor back to the
      // native view.
      SetValue(MapView.SketchEditorProperty, this.NativeMapView.SketchEditor);
    }

    /// <summary>
    /// Forms points are doubles and Android points are floats, so precision is cut to float on the
    /// way in.
    /// </summary>
    public MapPoint ScreenToLocation(Point screenPoint) => this.NativeMapView.ScreenToLocation(screenPoint.ToNativePoint());

    public Point LocationToScreen(MapPoint location) => this.NativeMapView.LocationToScreen(location).ToXamarinFormsPoint();

    /// <summary>
    /// Asynchronously changes the viewpoint to new viewpoint with a given duration and animation style.
    /// </summary>
    /// <param name="viewpoint">The viewpoint being changed to.</param>
    /// <param name="duration">The time to animate the transition.</param>
    /// <param name="animationCurve">The animation curve.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration, AnimationCurve animationCurve) => this.NativeMapView.SetViewpointAsync(viewpoint, duration, animationCurve);

    /// <summary>
    /// Asynchronously changes the center of the current viewpoint.
    /// </summary>
    /// <param name="center">Point representing the new viewpoint center.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointCenterAsync(MapPoint center) => this.NativeMapView.SetViewpointCenterAsync(center);

    /// <summary>
    /// Asynchronously changes the center of the current viewpoint.
    /// </summary>
    /// <param name="latitude">New viewpoint center latitude.</param>
    /// <param name="longitude">New viewpoint center longitude.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointCenterAsync(double latitude, double longitude) => this.NativeMapView.SetViewpointCenterAsync(latitude, longitude);

    /// <summary>
    /// Asynchronously changes the center and scale of the current viewpoint.
    /// </summary>
    /// <param name="center">Point representing the new viewpoint center.</param>
    /// <param name="scale">New viewpoint scale.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointCenterAsync(MapPoint center, double scale) => this.NativeMapView.SetViewpointCenterAsync(center, scale);

    /// <summary>
    /// Asynchronously changes the center and scale of the current viewpoint.
    /// </summary>
    /// <param name="latitude">New viewpoint center latitude.</param>
    /// <param name="longitude">New viewpoint center longitude.</param>
    /// <param name="scale">New viewpoint scale.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointCenterAsync(double latitude, double longitude, double scale) => this.NativeMapView.SetViewpointCenterAsync(latitude, longitude, scale);

    /// <summary>
    /// Asynchronously changes the scale of the current viewpoint.
    /// </summary>
    /// <param name="scale">New viewpoint scale.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointScaleAsync(double scale) => this.NativeMapView.SetViewpointScaleAsync(scale);

    /// <summary>
    /// Asynchronously changes the current viewpoint rotation.
    /// </summary>
    /// <param name="rotation">New rotation angle.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointRotationAsync(double rotation) => this.NativeMapView.SetViewpointRotationAsync(rotation);

    /// <summary>
    /// Asynchronously changes the viewpoint using an envelope.
    /// </summary>
    /// <param name="boundingGeometry">The envelope.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry) => this.NativeMapView.SetViewpointGeometryAsync(boundingGeometry);

    /// <summary>
    /// Asynchronously changes the viewpoint using an envelope.
    /// </summary>
    /// <param name="boundingGeometry">The envelope.</param>
    /// <param name="padding">The padding around the envelope in device-independent pixels.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry, double padding) => this.NativeMapView.SetViewpointGeometryAsync(boundingGeometry, padding);

    /// <summary>
    /// Lets XAML give the map as a URL string, Uri or PortalItem, which MapConverter turns into a
    /// Map.
    /// </summary>
    [TypeConverter(typeof(MapConverter))]
    public Map Map
    {
      get
      {
        return (Map)GetValue(MapView.MapProperty);
      }
      set
      {
        SetValue(MapView.MapProperty, value);
      }
    }

    /// <summary>
    /// Casts with "as", so a value of another type reaches the native view as null and clears its
    /// map.
    /// </summary>
    private static void OnMapChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as MapView).NativeMapView.Map = newValue as Map;
    }

    /// <summary>
    /// Gets the current map scale (Map only).
    /// </summary>
    public double MapScale => this.NativeMapView.MapScale;

    /// <summary>
    /// Gets the current map rotation (Map only).
    /// </summary>
    public double MapRotation => this.NativeMapView.MapRotation;

    /// <summary>
    /// Gets the current number of units represented by one screen pixel (Map only).
    /// </summary>
    public double UnitsPerPixel => this.NativeMapView.UnitsPerPixel;

    /// <summary>
    /// Gets the polygon representing the currently visible area in the viewport.
    /// </summary>
    public Polygon VisibleArea => this.NativeMapView.VisibleArea;

    /// <summary>
    /// Unboxes directly, so the value must be a WrapAroundMode; any other type throws
    /// InvalidCastException.
    /// </summary>
    private static void OnWrapAroundModeChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as MapView).NativeMapView.WrapAroundMode = (WrapAroundMode)newValue;
    }

    public WrapAroundMode WrapAroundMode
    {
      get
      {
        return (WrapAroundMode)GetValue(MapView.WrapAroundModeProperty);
      }
      set
      {
        SetValue(MapView.WrapAroundModeProperty, value);
      }
    }

    private static void OnLabelingChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as MapView).NativeMapView.Labeling = newValue as ViewLabelProperties;
    }

    public ViewLabelProperties Labeling
    {
      get
      {
        return GetValue(MapView.LabelingProperty) as ViewLabelProperties;
      }
      set
      {
        SetValue(MapView.LabelingProperty, value);
      }
    }

    /// <summary>
    /// Read-only: the value comes from the native view in the constructor and has no public setter.
    /// </summary>
    public LocationDisplay LocationDisplay => (LocationDisplay)GetValue(MapView.LocationDisplayProperty);

    private static void OnLocationDisplayChanged(BindableObject bindable, object oldValue, object newValue)
    {
    }

    public SketchEditor SketchEditor
    {
      get
      {
        return (SketchEditor)GetValue(MapView.SketchEditorProperty);
      }
      set
      {
        SetValue(MapView.SketchEditorProperty, value);
      }
    }

    /// <summary>
    /// Skips the assignment when the native view is not a native MapView.
    /// </summary>
    private static void OnSketchEditorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var nativeMapView = (bindable as MapView).NativeMapView;
      if (nativeMapView != null) nativeMapView.SketchEditor = newValue as SketchEditor; 
    }

    public BackgroundGrid BackgroundGrid
    {
      get
      {
        return (BackgroundGrid)GetValue(MapView.BackgroundGridProperty);
      }
      set
      {
        SetValue(MapView.BackgroundGridProperty, value);
      }
    }

    private static void OnBackgroundGridPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var nativeMapView = (bindable as MapView).NativeMapView;
      if (nativeMapView != null) nativeMapView.BackgroundGrid = newValue as BackgroundGrid;
    }

    public Esri.ArcGISRuntime.UI.Grid Grid
    {
      get
      {
        return (Esri.ArcGISRuntime.UI.Grid)GetValue(MapView.GridProperty);
      }
      set
      {
        SetValue(MapView.GridProperty, value);
      }
    }

    private static void OnGridPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var nativeMapView = (bindable as MapView).NativeMapView;
      if (nativeMapView != null) nativeMapView.Grid = newValue as Esri.ArcGISRuntime.UI.Grid;
    }

    public MapViewInteractionOptions InteractionOptions
    {
      get
      {
        return (MapViewInteractionOptions)GetValue(MapView.InteractionOptionsProperty);
      }
      set
      {
        SetValue(MapView.InteractionOptionsProperty, value);
      }
    }

    private static void OnInteractionOptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var nativeMapView = (bindable as MapView).NativeMapView;
      if (nativeMapView != null) nativeMapView.InteractionOptions = newValue as MapViewInteractionOptions;
    }
  }

  internal static class ExtensionMethods
  {
    /// <summary>
    /// Each coordinate is narrowed from double to float.
    /// </summary>
    internal static Android.Graphics.PointF ToNativePoint(this Point xfPoint) => new Android.Graphics.PointF((float)xfPoint.X, (float)xfPoint.Y);

    internal static Point ToXamarinFormsPoint(this Android.Graphics.PointF nativePoint) => new Point(nativePoint.X, nativePoint.Y);

    /// <summary>
    /// Forms channels run from 0 to 1 and are scaled to 0 to 255, truncating; for example A=1,
    /// R=0.5 gives 255 and 127.
    /// </summary>
    internal static System.Drawing.Color ToNativeColor(this global::Xamarin.Forms.Color color) => System.Drawing.Color.FromArgb((int)(color.A*255), (int)(color.R*255), (int)(color.G*255), (int)(color.B*255));

    /// <summary>
    /// FromRgba with int arguments takes 0 to 255 per channel, so channels pass through unscaled,
    /// alpha last.
    /// </summary>
    internal static global::Xamarin.Forms.Color ToXamarinFormsColor(this System.Drawing.Color color) => global::Xamarin.Forms.Color.FromRgba(color.R, color.G, color.B, color.A);
  }
}
