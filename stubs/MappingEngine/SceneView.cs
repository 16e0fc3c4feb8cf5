// Stand-in for the mapping engine's native Android scene view (an engine and renderer, not rebuilt): it
// keeps its scene and options; its camera looks straight down from above the centre of the planar model
// of its base view, with a vertical field of view of 90 degrees. It starts with a sun time, an ambient
// light colour and an analysis overlay collection of its own.
namespace Esri.ArcGISRuntime.UI.Controls
{
    using System;
    using System.Threading.Tasks;
    using Esri.ArcGISRuntime.Geometry;
    using Esri.ArcGISRuntime.Mapping;
    using Esri.ArcGISRuntime.UI.GeoAnalysis;
    using global::Android.Graphics;

    /// <summary>
    /// The native view of a scene.
    /// </summary>
    public class SceneView : GeoView
    {
        private Scene scene;

        /// <summary>
        /// Gets or sets the scene shown.
        /// </summary>
        public Scene Scene
        {
            get => scene;
            set
            {
                var oldScene = scene;
                scene = value;
                OnModelChanged(oldScene, nameof(Scene));
            }
        }

        /// <summary>
        /// Gets or sets the time of day that the sun lights the scene at.
        /// </summary>
        public DateTimeOffset SunTime { get; set; } = DateTimeOffset.Now;

        /// <summary>
        /// Gets or sets the colour of the light that is not the sun's.
        /// </summary>
        public System.Drawing.Color AmbientLightColor { get; set; } = System.Drawing.Color.FromArgb(255, 220, 220, 220);

        /// <summary>
        /// Gets or sets the analysis overlays.
        /// </summary>
        public AnalysisOverlayCollection AnalysisOverlays { get; set; } = new AnalysisOverlayCollection();

        /// <summary>
        /// Gets or sets how the atmosphere is drawn.
        /// </summary>
        public AtmosphereEffect AtmosphereEffect { get; set; } = AtmosphereEffect.HorizonOnly;

        /// <summary>
        /// Gets or sets how the sun lights the scene.
        /// </summary>
        public LightingMode SunLighting { get; set; }

        /// <summary>
        /// Gets or sets the gestures taken.
        /// </summary>
        public SceneViewInteractionOptions InteractionOptions { get; set; }

        /// <summary>
        /// Gets or sets what steers the camera.
        /// </summary>
        public CameraController CameraController { get; set; }

        /// <summary>
        /// Gets the camera: above the centre, at the height from which the view shows its visible area, heading with the rotation.
        /// </summary>
        public Camera Camera => new Camera(new MapPoint(Center.X, Center.Y, UnitsPerPixel * Height / 2, Center.SpatialReference), Rotation, 0, 0);

        /// <inheritdoc />
        protected override GeoModel Model => scene;

        /// <inheritdoc />
        protected override string[] ViewpointProperties => new[] { nameof(Camera) };

        /// <summary>
        /// Gives the location on the base surface under a screen point.
        /// </summary>
        public MapPoint ScreenToBaseSurface(PointF screenPoint) => ScreenToLocation(screenPoint);

        /// <summary>
        /// Gives the location under a screen point.
        /// </summary>
        public Task<MapPoint> ScreenToLocationAsync(PointF screenPoint) => Task.FromResult(ScreenToLocation(screenPoint));

        /// <summary>
        /// Gives the screen point of a location, and whether it is within the view.
        /// </summary>
        public PointF LocationToScreen(MapPoint location, out LocationVisibility visibility)
        {
            var point = LocationToScreen(location);
            visibility = point.X >= 0 && point.X <= Width && point.Y >= 0 && point.Y <= Height ? LocationVisibility.Visible : LocationVisibility.NotVisible;
            return point;
        }

        /// <summary>
        /// Moves the camera at once.
        /// </summary>
        public void SetViewpointCamera(Camera camera) => Apply(Target(camera));

        /// <summary>
        /// Moves the camera after the duration; false when cancelled before.
        /// </summary>
        public Task<bool> SetViewpointCameraAsync(Camera camera, TimeSpan duration = default) => MoveAsync(Target(camera), duration);

        private (MapPoint Center, double Scale, double Rotation) Target(Camera camera) =>
            (new MapPoint(camera.Location.X, camera.Location.Y, camera.Location.SpatialReference), 2 * camera.Location.Z / Height / PixelSize, camera.Heading);
    }
}
