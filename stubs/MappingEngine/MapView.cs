// Stand-in for the mapping engine's native Android map view (an engine and renderer, not rebuilt): it keeps
// its map and options and moves over the planar model of its base view. It owns one LocationDisplay and
// one SketchEditor from its creation.
namespace Esri.ArcGISRuntime.UI.Controls
{
    using System;
    using System.Threading.Tasks;
    using Esri.ArcGISRuntime.Geometry;
    using Esri.ArcGISRuntime.Mapping;

    /// <summary>
    /// The native view of a map.
    /// </summary>
    public class MapView : GeoView
    {
        private Map map;

        /// <summary>
        /// Gets or sets the map shown.
        /// </summary>
        public Map Map
        {
            get => map;
            set
            {
                var oldMap = map;
                map = value;
                OnModelChanged(oldMap, nameof(Map));
            }
        }

        /// <summary>
        /// Gets the display of the device's location.
        /// </summary>
        public LocationDisplay LocationDisplay { get; } = new LocationDisplay();

        /// <summary>
        /// Gets or sets the sketch editor.
        /// </summary>
        public SketchEditor SketchEditor { get; set; } = new SketchEditor();

        /// <summary>
        /// Gets or sets whether the world repeats across the date line.
        /// </summary>
        public WrapAroundMode WrapAroundMode { get; set; }

        /// <inheritdoc />
        public override bool IsWrapAroundEnabled => WrapAroundMode == WrapAroundMode.EnabledWhenSupported;

        /// <summary>
        /// Gets or sets how the layers are labelled.
        /// </summary>
        public ViewLabelProperties Labeling { get; set; }

        /// <summary>
        /// Gets or sets the grid shown where there is no data.
        /// </summary>
        public BackgroundGrid BackgroundGrid { get; set; }

        /// <summary>
        /// Gets or sets the coordinate grid.
        /// </summary>
        public Grid Grid { get; set; }

        /// <summary>
        /// Gets or sets the gestures taken.
        /// </summary>
        public MapViewInteractionOptions InteractionOptions { get; set; }

        /// <summary>
        /// Gets the scale.
        /// </summary>
        public double MapScale => Scale;

        /// <summary>
        /// Gets the rotation in degrees.
        /// </summary>
        public double MapRotation => Rotation;

        /// <inheritdoc />
        protected override GeoModel Model => map;

        /// <inheritdoc />
        protected override string[] ViewpointProperties => new[] { nameof(MapScale), nameof(MapRotation), nameof(UnitsPerPixel), nameof(VisibleArea) };

        /// <summary>
        /// Goes to the viewpoint after the duration; the stand-in draws no frames between, so the curve does not show.
        /// </summary>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration, AnimationCurve animationCurve) => SetViewpointAsync(viewpoint, duration);

        /// <summary>
        /// Centres the view on the point.
        /// </summary>
        public Task<bool> SetViewpointCenterAsync(MapPoint center) => SetViewpointCenterAsync(center, Scale);

        /// <summary>
        /// Centres the view on the point at the scale.
        /// </summary>
        public Task<bool> SetViewpointCenterAsync(MapPoint center, double scale) => MoveAsync((center, scale, Rotation), TimeSpan.Zero);

        /// <summary>
        /// Centres the view on the latitude and longitude, taken as y and x (no projection).
        /// </summary>
        public Task<bool> SetViewpointCenterAsync(double latitude, double longitude) => SetViewpointCenterAsync(latitude, longitude, Scale);

        /// <summary>
        /// Centres the view on the latitude and longitude at the scale.
        /// </summary>
        public Task<bool> SetViewpointCenterAsync(double latitude, double longitude, double scale) =>
            SetViewpointCenterAsync(new MapPoint(longitude, latitude, new SpatialReference(4326)), scale);

        /// <summary>
        /// Sets the scale.
        /// </summary>
        public Task<bool> SetViewpointScaleAsync(double scale) => MoveAsync((Center, scale, Rotation), TimeSpan.Zero);

        /// <summary>
        /// Sets the rotation in degrees.
        /// </summary>
        public Task<bool> SetViewpointRotationAsync(double rotation) => MoveAsync((Center, Scale, rotation), TimeSpan.Zero);

        /// <summary>
        /// Fits the geometry's extent, with the padding in pixels on each side, in the view.
        /// </summary>
        public Task<bool> SetViewpointGeometryAsync(Geometry boundingGeometry, double padding = 0) =>
            MoveAsync(Target(new Viewpoint(boundingGeometry, Rotation), padding), TimeSpan.Zero);
    }
}
