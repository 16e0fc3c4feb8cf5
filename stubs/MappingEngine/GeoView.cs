// Stand-in for the mapping engine's native Android views (an engine and renderer, not rebuilt): they keep
// what they are given and hand it back. One planar model, the viewpoint's centre, scale and rotation over
// the view's pixel size, gives the conversions between screen and map, the visible area, identify's hit
// tests and the scene's camera. Animated moves wait their duration; a public method per gesture stands
// in for the touch screen. Nothing is drawn.
namespace Esri.ArcGISRuntime.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Esri.ArcGISRuntime.Data;
    using Esri.ArcGISRuntime.Geometry;
    using Esri.ArcGISRuntime.Mapping;
    using global::Android.Graphics;

    /// <summary>
    /// The arguments of a tap, double tap or long press on a view.
    /// </summary>
    public class GeoViewInputEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoViewInputEventArgs" /> class.
        /// </summary>
        public GeoViewInputEventArgs(PointF position, MapPoint location)
        {
            Position = position;
            Location = location;
        }

        /// <summary>
        /// Gets the position on the screen, in view pixels.
        /// </summary>
        public PointF Position { get; }

        /// <summary>
        /// Gets the map location under the position.
        /// </summary>
        public MapPoint Location { get; }

        /// <summary>
        /// Gets or sets a value indicating whether a handler has dealt with the gesture.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The base of the native map and scene views.
    /// </summary>
    public abstract class GeoView : global::Android.Views.View, INotifyPropertyChanged
    {
        /// <summary>
        /// The size of one pixel of a 96 DPI screen, in map units: at a scale of 1:s a pixel shows s times that.
        /// </summary>
        protected const double PixelSize = 0.0254 / 96;

        private CancellationTokenSource navigation = new CancellationTokenSource();
        private int movesPending;

        /// <summary>
        /// Occurs when a move of the viewpoint has finished.
        /// </summary>
        public event EventHandler NavigationCompleted;

        /// <summary>
        /// Occurs when the view starts or finishes drawing.
        /// </summary>
        public event EventHandler<DrawStatusChangedEventArgs> DrawStatusChanged;

        /// <summary>
        /// Occurs when the state of a layer in the view changes.
        /// </summary>
        public event EventHandler<LayerViewStateChangedEventArgs> LayerViewStateChanged;

        /// <summary>
        /// Occurs when the view's coordinate system changes.
        /// </summary>
        public event EventHandler SpatialReferenceChanged;

        /// <summary>
        /// Occurs when the viewpoint changes.
        /// </summary>
        public event EventHandler ViewpointChanged;

        /// <summary>
        /// Occurs on a tap.
        /// </summary>
        public event EventHandler<GeoViewInputEventArgs> GeoViewTapped;

        /// <summary>
        /// Occurs on a double tap.
        /// </summary>
        public event EventHandler<GeoViewInputEventArgs> GeoViewDoubleTapped;

        /// <summary>
        /// Occurs on a long press.
        /// </summary>
        public event EventHandler<GeoViewInputEventArgs> GeoViewHolding;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the graphics overlays.
        /// </summary>
        public GraphicsOverlayCollection GraphicsOverlays { get; set; } = new GraphicsOverlayCollection();

        /// <summary>
        /// Gets or sets a value indicating whether the attribution text is shown.
        /// </summary>
        public bool IsAttributionTextVisible { get; set; } = true;

        /// <summary>
        /// Gets or sets the span of time shown.
        /// </summary>
        public TimeExtent TimeExtent { get; set; }

        /// <summary>
        /// Gets the insets in pixels, as set by <see cref="SetViewInsets" />.
        /// </summary>
        public (int Left, int Top, int Right, int Bottom) ViewInsets { get; private set; }

        /// <summary>
        /// Gets the credits of the layers shown.
        /// </summary>
        public string AttributionText => Attribution(Model);

        /// <summary>
        /// Gets the coordinate system of the map or scene.
        /// </summary>
        public SpatialReference SpatialReference => Model?.SpatialReference;

        /// <summary>
        /// Gets a value indicating whether the view repeats the world across the date line.
        /// </summary>
        public virtual bool IsWrapAroundEnabled => false;

        /// <summary>
        /// Gets a value indicating whether an animated move is under way.
        /// </summary>
        public bool IsNavigating => movesPending > 0;

        /// <summary>
        /// Gets whether the view is drawing.
        /// </summary>
        public DrawStatus DrawStatus { get; private set; } = DrawStatus.Completed;

        /// <summary>
        /// Gets the map units that one pixel shows.
        /// </summary>
        public double UnitsPerPixel => Scale * PixelSize;

        /// <summary>
        /// Gets the area of the map within the view.
        /// </summary>
        public Polygon VisibleArea =>
            new Polygon(new[] { new PointF(0, 0), new PointF(Width, 0), new PointF(Width, Height), new PointF(0, Height) }.Select(ScreenToLocation), Center.SpatialReference);

        /// <summary>
        /// Gets the location of the callout shown; null when none is.
        /// </summary>
        public MapPoint CalloutLocation { get; private set; }

        /// <summary>
        /// Gets what the callout shown shows.
        /// </summary>
        public CalloutDefinition CalloutDefinition { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a callout is shown.
        /// </summary>
        public bool IsCalloutVisible => CalloutLocation != null;

        /// <summary>
        /// Gets the map location at the centre of the view.
        /// </summary>
        protected MapPoint Center { get; private set; } = new MapPoint(0, 0);

        /// <summary>
        /// Gets the scale: one unit on the screen shows this many on the map.
        /// </summary>
        protected double Scale { get; private set; } = 100000000;

        /// <summary>
        /// Gets the rotation of the map, in degrees counter-clockwise.
        /// </summary>
        protected double Rotation { get; private set; }

        /// <summary>
        /// Gets the map or scene shown.
        /// </summary>
        protected abstract GeoModel Model { get; }

        /// <summary>
        /// Gets the names of the properties that follow the viewpoint.
        /// </summary>
        protected abstract string[] ViewpointProperties { get; }

        /// <summary>
        /// Keeps the insets, in pixels.
        /// </summary>
        public void SetViewInsets(int left, int top, int right, int bottom) => ViewInsets = (left, top, right, bottom);

        /// <summary>
        /// Gives the map location under a screen point.
        /// </summary>
        public MapPoint ScreenToLocation(PointF screenPoint)
        {
            double angle = Rotation * Math.PI / 180;
            double dx = (screenPoint.X - Width / 2.0) * UnitsPerPixel, dy = (Height / 2.0 - screenPoint.Y) * UnitsPerPixel;
            return new MapPoint(Center.X + dx * Math.Cos(angle) - dy * Math.Sin(angle), Center.Y + dx * Math.Sin(angle) + dy * Math.Cos(angle), Center.SpatialReference);
        }

        /// <summary>
        /// Gives the screen point of a map location.
        /// </summary>
        public PointF LocationToScreen(MapPoint location)
        {
            double angle = Rotation * Math.PI / 180;
            double dx = (location.X - Center.X) / UnitsPerPixel, dy = (location.Y - Center.Y) / UnitsPerPixel;
            return new PointF((float)(Width / 2.0 + dx * Math.Cos(angle) + dy * Math.Sin(angle)), (float)(Height / 2.0 + dx * Math.Sin(angle) - dy * Math.Cos(angle)));
        }

        /// <summary>
        /// Gives the viewpoint shown, as a centre and scale or as the extent of the visible area.
        /// </summary>
        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType) =>
            viewpointType == ViewpointType.CenterAndScale ? new Viewpoint(Center, Scale, Rotation) : new Viewpoint(VisibleArea.Extent, Rotation);

        /// <summary>
        /// Goes to the viewpoint at once.
        /// </summary>
        public void SetViewpoint(Viewpoint viewpoint) => Apply(Target(viewpoint));

        /// <summary>
        /// Goes to the viewpoint; true once there.
        /// </summary>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint) => MoveAsync(Target(viewpoint), TimeSpan.Zero);

        /// <summary>
        /// Goes to the viewpoint after the duration; false when cancelled before.
        /// </summary>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration) => MoveAsync(Target(viewpoint), duration);

        /// <summary>
        /// Goes to the bookmark's viewpoint.
        /// </summary>
        public Task<bool> SetBookmarkAsync(Bookmark bookmark) => SetViewpointAsync(bookmark.Viewpoint);

        /// <summary>
        /// Cancels the moves under way; they return false.
        /// </summary>
        public void CancelSetViewpointOperations()
        {
            navigation.Cancel();
            navigation = new CancellationTokenSource();
        }

        /// <summary>
        /// Gives the state of a layer: active where the map or scene holds it.
        /// </summary>
        public LayerViewState GetLayerViewState(Layer layer) =>
            new LayerViewState(Layers(Model).Contains(layer) ? LayerViewStatus.Active : LayerViewStatus.NotVisible);

        /// <summary>
        /// Finds the overlay's graphics within the tolerance, in pixels, of the screen point.
        /// </summary>
        public Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults = int.MaxValue) =>
            Task.Run(() => new IdentifyGraphicsOverlayResult(graphicsOverlay, HitTest(graphicsOverlay.Graphics, screenPoint, tolerance, maximumResults)));

        /// <summary>
        /// Finds the graphics of every overlay within the tolerance of the screen point; lists the overlays with a hit.
        /// </summary>
        public Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerOverlay = int.MaxValue) =>
            Task.Run<IReadOnlyList<IdentifyGraphicsOverlayResult>>(() => GraphicsOverlays
                .Select(overlay => new IdentifyGraphicsOverlayResult(overlay, HitTest(overlay.Graphics, screenPoint, tolerance, maximumResultsPerOverlay)))
                .Where(result => result.Graphics.Count > 0).ToList());

        /// <summary>
        /// Finds the layer's elements within the tolerance of the screen point.
        /// </summary>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, CancellationToken cancellationToken) =>
            IdentifyLayerAsync(layer, screenPoint, tolerance, returnPopupsOnly, int.MaxValue, cancellationToken);

        /// <summary>
        /// Finds at most the maximum of the layer's elements within the tolerance of the screen point.
        /// </summary>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults = int.MaxValue, CancellationToken cancellationToken = default) =>
            Task.Run(() => new IdentifyLayerResult(layer, HitTest(layer.Elements, screenPoint, tolerance, maximumResults)), cancellationToken);

        /// <summary>
        /// Finds the elements of every layer within the tolerance of the screen point; lists the layers with a hit.
        /// </summary>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, CancellationToken cancellationToken) =>
            IdentifyLayersAsync(screenPoint, tolerance, returnPopupsOnly, int.MaxValue, cancellationToken);

        /// <summary>
        /// Finds at most the maximum of the elements of every layer within the tolerance of the screen point.
        /// </summary>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerLayer = int.MaxValue, CancellationToken cancellationToken = default) =>
            Task.Run<IReadOnlyList<IdentifyLayerResult>>(() => Layers(Model)
                .Select(layer => new IdentifyLayerResult(layer, HitTest(layer.Elements, screenPoint, tolerance, maximumResultsPerLayer)))
                .Where(result => result.GeoElements.Count > 0).ToList(), cancellationToken);

        /// <summary>
        /// Stands in for a tap on the touch screen; true where a handler set Handled.
        /// </summary>
        public bool Tap(PointF position) => RaiseInput(GeoViewTapped, position);

        /// <summary>
        /// Stands in for a double tap on the touch screen; true where a handler set Handled.
        /// </summary>
        public bool DoubleTap(PointF position) => RaiseInput(GeoViewDoubleTapped, position);

        /// <summary>
        /// Stands in for a long press on the touch screen; true where a handler set Handled.
        /// </summary>
        public bool LongPress(PointF position) => RaiseInput(GeoViewHolding, position);

        /// <summary>
        /// Shows a callout at the location.
        /// </summary>
        public void ShowCalloutAt(MapPoint location, CalloutDefinition definition)
        {
            CalloutLocation = location;
            CalloutDefinition = definition;
        }

        /// <summary>
        /// Shows a callout at the element's point, else where it was tapped.
        /// </summary>
        public void ShowCalloutForGeoElement(GeoElement element, PointF tapPosition, CalloutDefinition definition) =>
            ShowCalloutAt(element.Geometry as MapPoint ?? ScreenToLocation(tapPosition), definition);

        /// <summary>
        /// Hides the callout.
        /// </summary>
        public void DismissCallout() => ShowCalloutAt(null, null);

        /// <summary>
        /// Gives a blank image of the view's pixel size: nothing is drawn.
        /// </summary>
        public Task<RuntimeImage> ExportImageAsync() => Task.FromResult(new RuntimeImage(Width, Height));

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Tells of a new map or scene: its property, coordinate system, layers and credits, a new view of it, then draws.
        /// </summary>
        protected void OnModelChanged(GeoModel oldModel, string propertyName)
        {
            OnPropertyChanged(propertyName);
            if (oldModel?.SpatialReference?.Wkid != SpatialReference?.Wkid)
            {
                SpatialReferenceChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged(nameof(SpatialReference));
            }
            foreach (var layer in Layers(Model))
                LayerViewStateChanged?.Invoke(this, new LayerViewStateChangedEventArgs(layer, GetLayerViewState(layer)));
            if (Attribution(oldModel) != AttributionText)
                OnPropertyChanged(nameof(AttributionText));
            ViewpointChanged?.Invoke(this, EventArgs.Empty);
            Draw();
        }

        /// <summary>
        /// Moves to the target after the duration, unless cancelled before.
        /// </summary>
        protected async Task<bool> MoveAsync((MapPoint Center, double Scale, double Rotation) target, TimeSpan duration)
        {
            var token = navigation.Token;
            Interlocked.Increment(ref movesPending);
            try
            {
                await Task.Delay(duration, token);
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            finally
            {
                Interlocked.Decrement(ref movesPending);
            }
            Apply(target);
            return true;
        }

        /// <summary>
        /// Sets the viewpoint and tells of it.
        /// </summary>
        protected void Apply((MapPoint Center, double Scale, double Rotation) target)
        {
            (Center, Scale, Rotation) = target;
            ViewpointChanged?.Invoke(this, EventArgs.Empty);
            foreach (var name in ViewpointProperties)
                OnPropertyChanged(name);
            Draw();
            NavigationCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gives the centre, scale and rotation of a viewpoint; a geometry is fitted, with the padding in pixels, in the view.
        /// </summary>
        protected (MapPoint Center, double Scale, double Rotation) Target(Viewpoint viewpoint, double padding = 0)
        {
            if (viewpoint.TargetGeometry is MapPoint center && !double.IsNaN(viewpoint.TargetScale))
                return (center, viewpoint.TargetScale, viewpoint.Rotation);
            var extent = viewpoint.TargetGeometry.Extent;
            var unitsPerPixel = Math.Max((extent.XMax - extent.XMin) / (Width - 2 * padding), (extent.YMax - extent.YMin) / (Height - 2 * padding));
            return (new MapPoint((extent.XMin + extent.XMax) / 2, (extent.YMin + extent.YMax) / 2, extent.SpatialReference), unitsPerPixel / PixelSize, viewpoint.Rotation);
        }

        private static string Attribution(GeoModel model) =>
            string.Join(", ", Layers(model).Select(layer => layer.Attribution).Where(text => !string.IsNullOrEmpty(text)));

        private static IEnumerable<Layer> Layers(GeoModel model) => model?.OperationalLayers ?? Enumerable.Empty<Layer>();

        private IReadOnlyList<T> HitTest<T>(IEnumerable<T> elements, PointF screenPoint, double tolerance, long maximumResults) where T : GeoElement =>
            elements.Where(element => element.Geometry is MapPoint point && Distance(LocationToScreen(point), screenPoint) <= tolerance)
                .Take((int)Math.Min(maximumResults, int.MaxValue)).ToList();

        private static double Distance(PointF a, PointF b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

        private bool RaiseInput(EventHandler<GeoViewInputEventArgs> handler, PointF position)
        {
            var args = new GeoViewInputEventArgs(position, ScreenToLocation(position));
            handler?.Invoke(this, args);
            return args.Handled;
        }

        private void Draw()
        {
            foreach (var status in new[] { DrawStatus.InProgress, DrawStatus.Completed })
            {
                DrawStatus = status;
                DrawStatusChanged?.Invoke(this, new DrawStatusChangedEventArgs(status));
                OnPropertyChanged(nameof(DrawStatus));
            }
        }
    }
}
