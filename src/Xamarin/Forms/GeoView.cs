namespace Esri.ArcGISRuntime.Xamarin.Forms
{
    #region Dependencies

    using Esri.ArcGISRuntime.Data;
    using Esri.ArcGISRuntime.Geometry;
    using Esri.ArcGISRuntime.Mapping;
    using Esri.ArcGISRuntime.UI;
    using global::Android.Runtime;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;
    using global::Xamarin.Forms;

    #endregion Dependencies

    /// <summary>
    /// Represents the base class for <see cref="MapView" /> and <see cref="SceneView" />.
    /// </summary>
    /// <remarks> Examples: Map samples, Scene samples </remarks>
    /// <seealso cref="View" />
    public abstract class GeoView : View
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="GraphicsOverlays" /> bindable property.
        /// </summary>
        /// <remarks>The default value is null.</remarks>
        /// <returns>BindableProperty</returns>
        public static readonly BindableProperty GraphicsOverlaysProperty =
            BindableProperty.Create(nameof(GraphicsOverlays), typeof(GraphicsOverlayCollection), typeof(GeoView), defaultValue: null, propertyChanged: OnGraphicsOverlaysChanged);

        /// <summary>
        /// Identifies the <see cref="IsAttributionTextVisible" /> bindable property.
        /// </summary>
        /// <remarks> The default value is true.</remarks>
        /// <returns>BindableProperty</returns>
        public static readonly BindableProperty IsAttributionTextVisibleProperty =
            BindableProperty.Create(nameof(IsAttributionTextVisible), typeof(bool), typeof(GeoView), defaultValue: true, propertyChanged: OnIsAttributionTextVisibleChanged);

        /// <summary>
        /// Identifies the <see cref="ViewInsets" /> bindable property.
        /// </summary>
        /// <remarks> The default value is a <see cref="Thickness" /> of 0 on every side. </remarks>
        /// <returns>BindableProperty</returns>
        public static readonly BindableProperty ViewInsetsProperty =
            BindableProperty.Create(nameof(ViewInsets), typeof(Thickness), typeof(GeoView), defaultValue: new Thickness(0), propertyChanged: OnViewInsetsChanged);

        /// <summary>
        /// Identifies the <see cref="TimeExtent" /> bindable property.
        /// </summary>
        /// <remarks> The default value is null.</remarks>
        /// <returns>BindableProperty</returns>
        public static readonly BindableProperty TimeExtentProperty =
            BindableProperty.Create(nameof(TimeExtent), typeof(TimeExtent), typeof(GeoView), propertyChanged: OnTimeExtentChanged);

        /// <summary>
        /// Pushes the new overlay collection to the native view. A non-collection value reaches the
        /// native view as null through the "as" cast.
        /// </summary>
        private static void OnGraphicsOverlaysChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The handler is static, so the owning view comes from the bindable argument.
            var nativeView = ((GeoView)bindable).NativeGeoView;

            // NativeGeoView is assigned only after the constructor has set the initial property
            // values. Any change raised during that step finds it null and stops here. The native
            // view already holds those values, so nothing is lost.
            if (nativeView == null)
                return;
            nativeView.GraphicsOverlays = newValue as GraphicsOverlayCollection;
        }

        /// <summary>
        /// Mirrors the attribution flag onto the native view. The value is unboxed directly, which
        /// is valid because the property is declared as bool.
        /// </summary>
        private static void OnIsAttributionTextVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var nativeView = ((GeoView)bindable).NativeGeoView;

            // Same guard as the overlays handler. It covers changes made before NativeGeoView is
            // assigned.
            if (nativeView == null)
                return;
            nativeView.IsAttributionTextVisible = (bool)newValue;
        }

        /// <summary>
        /// Shared code gives insets in device-independent units, but the native view takes whole
        /// pixels. They are scaled by the display density first.
        /// </summary>
        private static void OnViewInsetsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var nativeControl = ((GeoView)bindable).NativeGeoView;

            // Without a native view there is nothing to inset. The bindable value is still stored
            // and can be read back.
            if (nativeControl == null)
                return;
            Thickness value = (Thickness)newValue;
            // The density is read fresh from the default display on every change, so no density
            // value is cached on this type.
            var displayMetrics = new global::Android.Util.DisplayMetrics();
            // The window manager comes from the application context because this static handler
            // has no activity to ask.
            var windowManager = global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.WindowService).JavaCast<global::Android.Views.IWindowManager>();
            windowManager.DefaultDisplay.GetMetrics(displayMetrics);
            // Each side is density times units, truncated toward zero. For example, a top inset of
            // 10.5 at density 2.625 gives 27.5625, which becomes 27 pixels.
            nativeControl.SetViewInsets((int)(value.Left * displayMetrics.Density), (int)(value.Top * displayMetrics.Density), (int)(value.Right * displayMetrics.Density), (int)(value.Bottom * displayMetrics.Density));
        }

        /// <summary>
        /// Forwards the time extent to the native view. Null, the default, is passed through as
        /// null.
        /// </summary>
        private static void OnTimeExtentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var nativeView = ((GeoView)bindable).NativeGeoView;

            if (nativeView == null)
                return;
            nativeView.TimeExtent = newValue as TimeExtent;
        }

        #endregion Bindable Properties

        #region Bindable UI

        /// <summary>
        /// Gets or sets the <see cref="GraphicsOverlays" />.
        /// </summary>
        /// <value> The <see cref="GraphicsOverlays" />.</value>
        /// <returns>GraphicsOverlayCollection</returns>
        public GraphicsOverlayCollection GraphicsOverlays
        {
            get { return (GraphicsOverlayCollection)GetValue(GraphicsOverlaysProperty); }
            set { SetValue(GraphicsOverlaysProperty, value); }
        }

        /// <summary>
        /// Gets or sets the is attribution text visible.
        /// </summary>
        /// <value>The is attribution text visible.</value>
        public bool IsAttributionTextVisible
        {
            get { return (bool)GetValue(IsAttributionTextVisibleProperty); }
            set { SetValue(IsAttributionTextVisibleProperty, value); }
        }

        /// <summary>
        /// Gets the attribution text.
        /// </summary>
        /// <value>The attribution text.</value>
        public string AttributionText
        {
            // Read straight from the native view, so it is never cached here and is not bindable.
            get { return NativeGeoView.AttributionText; }
        }

        /// <summary>
        /// Gets or sets the view insets.
        /// </summary>
        /// <value>The view insets.</value>
        public Thickness ViewInsets
        {
            get { return (Thickness)GetValue(ViewInsetsProperty); }
            set { SetValue(ViewInsetsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time extent.
        /// </summary>
        /// <value>The time extent.</value>
        public TimeExtent TimeExtent
        {
            get { return (TimeExtent)GetValue(TimeExtentProperty); }
            set { SetValue(TimeExtentProperty, value); }
        }

        /// <summary>
        /// Gets the spatial reference.
        /// </summary>
        /// <value>The spatial reference.</value>
        public SpatialReference SpatialReference
        {
            // Like the other read-only members below, this reads the native view on every access.
            get { return NativeGeoView.SpatialReference; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is wrap around enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is wrap around enabled; otherwise, <c>false</c>.</value>
        public bool IsWrapAroundEnabled
        {
            get { return NativeGeoView.IsWrapAroundEnabled; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is navigating.
        /// </summary>
        /// <value><c>true</c> if this instance is navigating; otherwise, <c>false</c>.</value>
        public bool IsNavigating
        {
            get { return NativeGeoView.IsNavigating; }
        }

        /// <summary>
        /// Gets the draw status.
        /// </summary>
        /// <value>The draw status.</value>
        public DrawStatus DrawStatus
        {
            get { return NativeGeoView.DrawStatus; }
        }

        #endregion Bindable UI

        #region Public Functions

        /// <summary>
        /// Exports the image asynchronous.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Examples: Take a screenshot sample</remarks>
        public Task<RuntimeImage> ExportImageAsync() => NativeGeoView.ExportImageAsync();

        /// <summary>
        /// Gets the current viewpoint.
        /// </summary>
        /// <param name="viewpointType">Type of the viewpoint.</param>
        /// <returns></returns>
        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType) => NativeGeoView.GetCurrentViewpoint(viewpointType);

        /// <summary>
        /// Sets the viewpoint.
        /// </summary>
        /// <param name="viewpoint">The viewpoint.</param>
        public void SetViewpoint(Viewpoint viewpoint) => NativeGeoView.SetViewpoint(viewpoint);

        /// <summary>
        /// Sets the viewpoint asynchronous.
        /// </summary>
        /// <param name="viewpoint">The viewpoint.</param>
        /// <returns></returns>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint) => NativeGeoView.SetViewpointAsync(viewpoint);

        /// <summary>
        /// Sets the viewpoint asynchronous.
        /// </summary>
        /// <param name="viewpoint">The viewpoint.</param>
        /// <param name="duration">The duration.</param>
        /// <returns></returns>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration) => NativeGeoView.SetViewpointAsync(viewpoint, duration);

        /// <summary>
        /// Sets the bookmark asynchronous.
        /// </summary>
        /// <param name="bookmark">The bookmark.</param>
        /// <returns></returns>
        public Task<bool> SetBookmarkAsync(Bookmark bookmark) => NativeGeoView.SetBookmarkAsync(bookmark);

        /// <summary>
        /// Cancels the set viewpoint operations.
        /// </summary>
        public void CancelSetViewpointOperations() => NativeGeoView.CancelSetViewpointOperations();

        #endregion Public Functions

        #region Layers

        /// <summary>
        /// Gets the state of the layer view.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <returns></returns>
        public LayerViewState GetLayerViewState(Layer layer) => NativeGeoView.GetLayerViewState(layer);

        #endregion Layers

        #region Support platform methods

        /// <summary>
        /// Initializes a new instance that wraps the given platform view.
        /// </summary>
        internal GeoView(Esri.ArcGISRuntime.UI.Controls.GeoView nativeView)
        {
            // Events are subscribed first, so that native changes raised while the initial values
            // are copied are forwarded from the start.
            SubscribeNativeViewEvents(nativeView);
            // The native values are copied into the bindable properties before NativeGeoView is
            // set. Their change handlers therefore return early and do not write the same values
            // back.
            InitializeDependencyProperties(nativeView);
            // This is the only assignment of NativeGeoView. The property is get-only, so the
            // wrapped view is fixed for the life of this instance.
            NativeGeoView = nativeView;
        }

        /// <summary>
        /// Read by the renderer, which hands this same instance to the platform as its control.
        /// </summary>
        internal Esri.ArcGISRuntime.UI.Controls.GeoView NativeGeoView { get; }

        #endregion Support platform methods

        #region GraphicsOverlay Interactions

        /// <summary>
        /// Identifies the GraphicsOverlay from point.
        /// </summary>
        /// <param name="graphicsOverlay">The graphics overlay.</param>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <returns></returns>
        public Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, Point screenPoint, double tolerance, bool returnPopupsOnly) =>
            NativeGeoView.IdentifyGraphicsOverlayAsync(graphicsOverlay, screenPoint.ToNativePoint(), tolerance, returnPopupsOnly);

        /// <summary>
        /// Identifies the GraphicsOverlay from point.
        /// </summary>
        /// <param name="graphicsOverlay">The graphics overlay.</param>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="maximumResults">The maximum results.</param>
        /// <returns></returns>
        public Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults) =>
            NativeGeoView.IdentifyGraphicsOverlayAsync(graphicsOverlay, screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, maximumResults);

        #endregion GraphicsOverlay Interactions

        #region GraphicsOverlays Interactions

        /// <summary>
        /// Identifies the GraphicsOverlays from point.
        /// </summary>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(Point screenPoint, double tolerance, bool returnPopupsOnly) =>
            NativeGeoView.IdentifyGraphicsOverlaysAsync(screenPoint.ToNativePoint(), tolerance, returnPopupsOnly);

        /// <summary>
        /// Identifies the GraphicsOverlays from point.
        /// </summary>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="maximumResultsPerOverlay">The maximum results per overlay.</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerOverlay) =>
            NativeGeoView.IdentifyGraphicsOverlaysAsync(screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, maximumResultsPerOverlay);

        #endregion GraphicsOverlays Interactions

        #region Layers Interactions

        /// <summary>
        /// Identifies the layer from point.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <returns></returns>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, Point screenPoint, double tolerance, bool returnPopupsOnly) =>
             NativeGeoView.IdentifyLayerAsync(layer, screenPoint.ToNativePoint(), tolerance, returnPopupsOnly);

        /// <summary>
        /// Asynchronously identifies the layer.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, Point screenPoint, double tolerance, bool returnPopupsOnly, CancellationToken cancellationToken) =>
             NativeGeoView.IdentifyLayerAsync(layer, screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, cancellationToken);

        /// <summary>
        /// Identifies the layer from point.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="maximumResults">The maximum results.</param>
        /// <returns></returns>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults) =>
             NativeGeoView.IdentifyLayerAsync(layer, screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, maximumResults);

        /// <summary>
        /// Identifies the layer from point.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="maximumResults">The maximum results.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults, CancellationToken cancellationToken) =>
            NativeGeoView.IdentifyLayerAsync(layer, screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, maximumResults, cancellationToken);

        /// <summary>
        /// Identifies the layers from point.
        /// </summary>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly) =>
            NativeGeoView.IdentifyLayersAsync(screenPoint.ToNativePoint(), tolerance, returnPopupsOnly);

        /// <summary>
        /// Identifies the layers from point.
        /// </summary>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly, CancellationToken cancellationToken) =>
            NativeGeoView.IdentifyLayersAsync(screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, cancellationToken);

        /// <summary>
        /// Identifies the layers from point.
        /// </summary>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="maximumResultsPerLayer">The maximum results per layer.</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerLayer) =>
            NativeGeoView.IdentifyLayersAsync(screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, maximumResultsPerLayer);

        /// <summary>
        /// Identifies the layers from point.
        /// </summary>
        /// <param name="screenPoint">The screen point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="returnPopupsOnly">if set to <c>true</c> [return popups only].</param>
        /// <param name="maximumResultsPerLayer">The maximum results per layer.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerLayer, CancellationToken cancellationToken) =>
            NativeGeoView.IdentifyLayersAsync(screenPoint.ToNativePoint(), tolerance, returnPopupsOnly, maximumResultsPerLayer, cancellationToken);

        #endregion Layers Interactions

        #region Observe native view events

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.NavigationCompleted" /> change.
        /// </summary>
        public event EventHandler NavigationCompleted;

        /// <summary>
        /// Raises the event with this wrapper as sender, so subscribers never see the native view.
        /// </summary>
        private void OnNavigationCompleted(object sender, EventArgs e)
        {
            NavigationCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.DrawStatusChanged" /> change.
        /// </summary>
        public event EventHandler<DrawStatusChangedEventArgs> DrawStatusChanged;

        /// <summary>
        /// The native event arguments are passed on unchanged.
        /// </summary>
        private void OnDrawStatusChanged(object sender, DrawStatusChangedEventArgs e)
        {
            DrawStatusChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.LayerViewStateChanged" /> change.
        /// </summary>
        public event EventHandler<LayerViewStateChangedEventArgs> LayerViewStateChanged;

        private void OnLayerViewStateChanged(object sender, LayerViewStateChangedEventArgs e)
        {
            LayerViewStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.SpatialReferenceChanged" /> change.
        /// </summary>
        public event EventHandler SpatialReferenceChanged;

        private void OnSpatialReferenceChanged(object sender, EventArgs e)
        {
            SpatialReferenceChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.ViewpointChanged" /> change.
        /// </summary>
        public event EventHandler ViewpointChanged;

        private void OnViewpointChanged(object sender, EventArgs e)
        {
            ViewpointChanged?.Invoke(this, e);
        }

        #endregion Observe native view events

        #region Events

        /// <summary>
        /// Handlers are only ever added and never removed, so the native view keeps references to
        /// this wrapper.
        /// </summary>
        private void SubscribeNativeViewEvents(Esri.ArcGISRuntime.UI.Controls.GeoView nativeView)
        {
            nativeView.DrawStatusChanged += OnDrawStatusChanged;
            nativeView.LayerViewStateChanged += OnLayerViewStateChanged;
            nativeView.NavigationCompleted += OnNavigationCompleted;
            nativeView.SpatialReferenceChanged += OnSpatialReferenceChanged;
            nativeView.ViewpointChanged += OnViewpointChanged;
            nativeView.GeoViewDoubleTapped += OnGeoViewDoubleTapped;
            nativeView.GeoViewTapped += OnGeoViewTapped;
            // The three input events pass through wrappers that replace the native argument type
            // with the shared one.
            nativeView.GeoViewHolding += OnGeoViewHolding;
            ((INotifyPropertyChanged)nativeView).PropertyChanged += OnGeoViewPropertyChanged;
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.GeoViewDoubleTapped" /> change.
        /// </summary>
        public event EventHandler<GeoViewInputEventArgs> GeoViewDoubleTapped;

        /// <summary>
        /// Each call creates a new wrapper around the native arguments. Setting Handled on it
        /// writes through to the native arguments.
        /// </summary>
        private void OnGeoViewDoubleTapped(object sender, Esri.ArcGISRuntime.UI.Controls.GeoViewInputEventArgs e)
        {
            GeoViewDoubleTapped?.Invoke(this, new GeoViewInputEventArgs(e));
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.GeoViewTapped" /> change.
        /// </summary>
        public event EventHandler<GeoViewInputEventArgs> GeoViewTapped;

        private void OnGeoViewTapped(object sender, Esri.ArcGISRuntime.UI.Controls.GeoViewInputEventArgs e)
        {
            GeoViewTapped?.Invoke(this, new GeoViewInputEventArgs(e));
        }

        /// <summary>
        /// Occurs when the <see cref="NativeGeoView.GeoViewHolding" /> change.
        /// </summary>
        public event EventHandler<GeoViewInputEventArgs> GeoViewHolding;

        private void OnGeoViewHolding(object sender, Esri.ArcGISRuntime.UI.Controls.GeoViewInputEventArgs e)
        {
            GeoViewHolding?.Invoke(this, new GeoViewInputEventArgs(e));
        }

        /// <summary>
        /// The native view's property change notifications are raised again under the same names on
        /// this bindable object. Bindings to its pass-through properties are refreshed this way.
        /// </summary>
        private void OnGeoViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name is forwarded unchanged. A null or empty name keeps its usual meaning of
            // "all properties changed".
            OnPropertyChanged(e.PropertyName);
        }

        #endregion Events

        #region Helper

        /// <summary>
        /// Seeds the bindable properties from the native view so the defaults declared here do not
        /// override it. View insets are not seeded and keep their zero default.
        /// </summary>
        private void InitializeDependencyProperties(Esri.ArcGISRuntime.UI.Controls.GeoView nativeView)
        {
            // With no native view there is nothing to copy, and the declared defaults stay in
            // place.
            if (nativeView == null)
                return;

            IsAttributionTextVisible = nativeView.IsAttributionTextVisible;
            GraphicsOverlays = nativeView.GraphicsOverlays;
            TimeExtent = nativeView.TimeExtent;
        }

        #endregion Helper

        /// <summary>
        /// The tap position is converted to a native screen point, like the point passed to the
        /// identify calls.
        /// </summary>
        public void ShowCalloutForGeoElement(GeoElement element, Point tapPosition, CalloutDefinition definition) =>
            NativeGeoView.ShowCalloutForGeoElement(element, tapPosition.ToNativePoint(), definition);

        public void ShowCalloutAt(MapPoint location, CalloutDefinition definition) =>
            NativeGeoView.ShowCalloutAt(location, definition);

        public void DismissCallout() =>
            NativeGeoView.DismissCallout();

        /// <summary>
        /// Read from the native view on each access. No change notification is raised here.
        /// </summary>
        public bool IsCalloutVisible =>
            NativeGeoView.IsCalloutVisible;
    }
}
