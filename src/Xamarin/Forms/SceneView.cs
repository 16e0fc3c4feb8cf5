/*
 * Wraps a native SceneView in a Xamarin.Forms GeoView and exposes its scene, overlays, lighting,
 * atmosphere, interaction options and camera controller as bindable properties. Each property
 * keeps its value in the bindable store, and its change callback copies the new value into the
 * native view, so the native view follows the Forms side and not the other way round. The
 * constructor seeds SunTime, AmbientLightColor and AnalysisOverlays from the native view. Screen
 * and map conversions go through the native view after turning Forms points into Android points
 * and back.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Esri.ArcGISRuntime.UI.GeoAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Esri.ArcGISRuntime.Xamarin.Forms
{
  /// <summary>
  /// Content placed inside a SceneView element in XAML is assigned to Scene.
  /// </summary>
  [ContentProperty("Scene")]
  public class SceneView : GeoView
  {
    public static readonly BindableProperty SceneProperty =
        BindableProperty.Create(
            nameof(SceneView.Scene),
            typeof(Scene),
            typeof(SceneView),
            default(Scene),
            BindingMode.OneWay,
            propertyChanged: SceneView.OnSceneChanged);

    /// <summary>
    /// Defaults to null; the constructor replaces it with the collection object the native view
    /// already holds.
    /// </summary>
    public static readonly BindableProperty AnalysisOverlaysProperty =
      BindableProperty.Create(
          nameof(SceneView.AnalysisOverlays),
          typeof(AnalysisOverlayCollection),
          typeof(SceneView),
          null,
          BindingMode.OneWay,
          propertyChanged: SceneView.OnAnalysisOverlaysChanged);

    /// <summary>
    /// The default is not the enum's zero value, but Forms runs the change callback only when a set
    /// value differs from the current one, so the native view keeps its own setting until this
    /// property is set.
    /// </summary>
    public static readonly BindableProperty AtmosphereEffectProperty =
      BindableProperty.Create(
          nameof(SceneView.AtmosphereEffect),
          typeof(AtmosphereEffect),
          typeof(SceneView),
          AtmosphereEffect.HorizonOnly,
          BindingMode.OneWay,
          propertyChanged: SceneView.OnAtmosphereEffectPropertyChanged);

    public static readonly BindableProperty SunLightingProperty =
      BindableProperty.Create(
          nameof(SceneView.SunLighting),
          typeof(LightingMode),
          typeof(SceneView),
          default(LightingMode),
          BindingMode.OneWay,
          propertyChanged: SceneView.OnSunLightingPropertyChanged);

    /// <summary>
    /// The constructor overwrites this fixed default with the native view's current sun time.
    /// </summary>
    public static readonly BindableProperty SunTimeProperty =
      BindableProperty.Create(
          nameof(SceneView.SunTime),
          typeof(DateTimeOffset),
          typeof(SceneView),
          new DateTimeOffset(2000, 9, 22, 12, 0, 0, TimeSpan.Zero),
          BindingMode.OneWay,
          propertyChanged: SceneView.OnSunTimePropertyChanged);

    /// <summary>
    /// The int overload of FromRgba takes components from 0 to 255, so this default is an opaque
    /// light gray; the constructor replaces it with the native view's color.
    /// </summary>
    public static readonly BindableProperty AmbientLightColorProperty =
      BindableProperty.Create(
          nameof(SceneView.AmbientLightColor),
          typeof(global::Xamarin.Forms.Color),
          typeof(SceneView),
          global::Xamarin.Forms.Color.FromRgba(220, 220, 220, 255),
          BindingMode.OneWay,
          propertyChanged: SceneView.OnAmbientLightColorPropertyChanged);

    public static readonly BindableProperty InteractionOptionsProperty =
      BindableProperty.Create(
          nameof(SceneView.InteractionOptions),
          typeof(SceneViewInteractionOptions),
          typeof(SceneView),
          default(SceneViewInteractionOptions),
          BindingMode.OneWay,
          propertyChanged: SceneView.OnInteractionOptionsPropertyChanged);

    /// <summary>
    /// Unlike the other properties this one is TwoWay, so a binding on it also writes changes of
    /// this property back to the bound source.
    /// </summary>
    public static readonly BindableProperty CameraControllerProperty =
      BindableProperty.Create(
          nameof(SceneView.CameraController),
          typeof(CameraController),
          typeof(SceneView),
          default(CameraController),
          BindingMode.TwoWay,
          propertyChanged: SceneView.OnCameraControllerPropertyChanged);

    /// <summary>
    /// The as cast yields null when the base view holds anything other than a native SceneView; the
    /// callbacks that test for null skip their assignment in that case.
    /// </summary>
    internal Esri.ArcGISRuntime.UI.Controls.SceneView NativeSceneView => this.NativeGeoView as Esri.ArcGISRuntime.UI.Controls.SceneView;

    /// <summary>
    /// Where a native value differs from the property default, the change callback runs and writes
    /// that same value back into the native view, leaving the native view unchanged.
    /// </summary>
    public SceneView() : base(new Esri.ArcGISRuntime.UI.Controls.SceneView())
    {
      this.SunTime = this.NativeSceneView.SunTime;
      // ToXamarinFormsColor passes the byte channels to the 0–255 FromRgba overload, so native
      // (255, 0, 0, 255) becomes Forms (1, 0, 0, 1).
      this.AmbientLightColor = this.NativeSceneView.AmbientLightColor.ToXamarinFormsColor();
      this.AnalysisOverlays = this.NativeSceneView.AnalysisOverlays;
    }

    /// <summary>
    /// The Forms point's doubles are narrowed to float in an Android PointF before the native call.
    /// </summary>
    public MapPoint ScreenToBaseSurface(Point screenPoint) => this.NativeSceneView.ScreenToBaseSurface(screenPoint.ToNativePoint());

    public Task<MapPoint> ScreenToLocationAsync(Point screenPoint) => this.NativeSceneView.ScreenToLocationAsync(screenPoint.ToNativePoint());

    public Point LocationToScreen(MapPoint location) => this.NativeSceneView.LocationToScreen(location).ToXamarinFormsPoint();

    /// <summary>
    /// The visibility value comes straight from the native call; only the returned point is
    /// converted back to Forms coordinates.
    /// </summary>
    public Point LocationToScreen(MapPoint location, out LocationVisibility visibility) => this.NativeSceneView.LocationToScreen(location, out visibility).ToXamarinFormsPoint();

    public void SetViewpointCamera(Camera camera) => this.NativeSceneView.SetViewpointCamera(camera);

    public Task<bool> SetViewpointCameraAsync(Camera camera) => this.NativeSceneView.SetViewpointCameraAsync(camera);

    /// <summary>
    /// Asynchronously changes the viewpoint using a camera and specified animation duration.
    /// </summary>
    /// <remarks>
    /// This will also change the graphic overlays position and orientation for static graphics only, dynamic graphics will need to be update manually.
    /// This will not work well for any device or system that looks at the deviceLocationChanged events and calculates an orientation based on the position.
    /// </remarks>
    /// <param name="camera">The new camera.</param>
    /// <param name="duration">The time the animation will take to complete.</param>
    /// <returns>Task for an asynchronous operation.</returns>
    public Task<bool> SetViewpointCameraAsync(Camera camera, TimeSpan duration) => this.NativeSceneView.SetViewpointCameraAsync(camera, duration);

    [TypeConverter(typeof(SceneConverter))]
    public Scene Scene
    {
      // Reads the bindable store, not the native view, so a scene set directly on NativeSceneView
      // is not seen here.
      get
      {
        return (Scene)GetValue(SceneView.SceneProperty);
      }
      set
      {
        SetValue(SceneView.SceneProperty, value);
      }
    }

    /// <summary>
    /// A null or non-Scene value reaches the native view as null through the as cast.
    /// </summary>
    private static void OnSceneChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as SceneView).NativeSceneView.Scene = newValue as Scene;
    }

    public AnalysisOverlayCollection AnalysisOverlays
    {
      get
      {
        return (AnalysisOverlayCollection)GetValue(SceneView.AnalysisOverlaysProperty);
      }
      set
      {
        SetValue(SceneView.AnalysisOverlaysProperty, value);
      }
    }

    private static void OnAnalysisOverlaysChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var nativeSceneView = (bindable as SceneView).NativeSceneView;
      if (nativeSceneView != null) nativeSceneView.AnalysisOverlays = newValue as AnalysisOverlayCollection; 
    }

    public AtmosphereEffect AtmosphereEffect
    {
      get
      {
        return (AtmosphereEffect)GetValue(SceneView.AtmosphereEffectProperty);
      }
      set
      {
        SetValue(SceneView.AtmosphereEffectProperty, value);
      }
    }

    /// <summary>
    /// The unboxing cast relies on the bindable property's declared type to keep anything other
    /// than an AtmosphereEffect out of the store.
    /// </summary>
    private static void OnAtmosphereEffectPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as SceneView).NativeSceneView.AtmosphereEffect = (AtmosphereEffect)newValue;
    }

    public LightingMode SunLighting
    {
      get
      {
        return (LightingMode)GetValue(SceneView.SunLightingProperty);
      }
      set
      {
        SetValue(SceneView.SunLightingProperty, value);
      }
    }

    private static void OnSunLightingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as SceneView).NativeSceneView.SunLighting = (LightingMode)newValue;
    }

    public DateTimeOffset SunTime
    {
      get
      {
        return (DateTimeOffset)GetValue(SceneView.SunTimeProperty);
      }
      set
      {
        SetValue(SceneView.SunTimeProperty, value);
      }
    }

    private static void OnSunTimePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as SceneView).NativeSceneView.SunTime = (DateTimeOffset)newValue;
    }

    public global::Xamarin.Forms.Color AmbientLightColor
    {
      get
      {
        return (global::Xamarin.Forms.Color)GetValue(SceneView.AmbientLightColorProperty);
      }
      set
      {
        SetValue(SceneView.AmbientLightColorProperty, value);
      }
    }

    /// <summary>
    /// ToNativeColor scales each 0–1 channel by 255 and truncates, so a channel of 0.5 becomes
    /// (int)127.5 = 127, not 128.
    /// </summary>
    private static void OnAmbientLightColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as SceneView).NativeSceneView.AmbientLightColor = ((global::Xamarin.Forms.Color)newValue).ToNativeColor();
    }

    public SceneViewInteractionOptions InteractionOptions
    {
      get
      {
        return (SceneViewInteractionOptions)GetValue(SceneView.InteractionOptionsProperty);
      }
      set
      {
        SetValue(SceneView.InteractionOptionsProperty, value);
      }
    }

    private static void OnInteractionOptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      var nativeSceneView = (bindable as SceneView).NativeSceneView;
      if (nativeSceneView != null) nativeSceneView.InteractionOptions = newValue as SceneViewInteractionOptions;
    }

    /// <summary>
    /// Read straight from the native view rather than from a bindable property, so it raises no
    /// change notification and is null when the native view is not a SceneView.
    /// </summary>
    public Camera Camera => this.NativeSceneView?.Camera;

    public CameraController CameraController
    {
      get
      {
        return (CameraController)GetValue(SceneView.CameraControllerProperty);
      }
      set
      {
        SetValue(SceneView.CameraControllerProperty, value);
      }
    }

    /// <summary>
    /// Runs for changes from either direction of the TwoWay binding and forwards the value, null
    /// included, to the native view.
    /// </summary>
    private static void OnCameraControllerPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      (bindable as SceneView).NativeSceneView.CameraController = newValue as CameraController;
    }
  }
}
