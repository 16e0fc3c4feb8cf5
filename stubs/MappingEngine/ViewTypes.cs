// Stand-in for the mapping engine's view types (an engine and renderer, not rebuilt): the graphics,
// options, results and event arguments that the native views take and give. The options are plain
// objects that a view keeps and hands back; the engine that would act on them is not rebuilt.
namespace Esri.ArcGISRuntime.UI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Esri.ArcGISRuntime.Data;

    /// <summary>
    /// A shape drawn over the map.
    /// </summary>
    public class Graphic : GeoElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Graphic" /> class.
        /// </summary>
        public Graphic(Geometry.Geometry geometry)
        {
            Geometry = geometry;
        }

        /// <inheritdoc />
        public Geometry.Geometry Geometry { get; }
    }

    /// <summary>
    /// A layer of graphics over the map.
    /// </summary>
    public class GraphicsOverlay
    {
        /// <summary>
        /// Gets the graphics.
        /// </summary>
        public IList<Graphic> Graphics { get; } = new List<Graphic>();
    }

    /// <summary>
    /// The graphics overlays of a view.
    /// </summary>
    public class GraphicsOverlayCollection : Collection<GraphicsOverlay>
    {
    }

    /// <summary>
    /// The graphics of one overlay found by an identify.
    /// </summary>
    public class IdentifyGraphicsOverlayResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdentifyGraphicsOverlayResult" /> class.
        /// </summary>
        public IdentifyGraphicsOverlayResult(GraphicsOverlay graphicsOverlay, IReadOnlyList<Graphic> graphics)
        {
            GraphicsOverlay = graphicsOverlay;
            Graphics = graphics;
        }

        /// <summary>
        /// Gets the overlay.
        /// </summary>
        public GraphicsOverlay GraphicsOverlay { get; }

        /// <summary>
        /// Gets the graphics found.
        /// </summary>
        public IReadOnlyList<Graphic> Graphics { get; }
    }

    /// <summary>
    /// Whether a view is drawing.
    /// </summary>
    public enum DrawStatus
    {
        /// <summary>The view is drawing.</summary>
        InProgress,

        /// <summary>The view has drawn all it shows.</summary>
        Completed,
    }

    /// <summary>
    /// The arguments of a change of a view's draw status.
    /// </summary>
    public class DrawStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawStatusChangedEventArgs" /> class.
        /// </summary>
        public DrawStatusChangedEventArgs(DrawStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Gets the new status.
        /// </summary>
        public DrawStatus Status { get; }
    }

    /// <summary>
    /// An image of a view, of its size in pixels.
    /// </summary>
    public class RuntimeImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeImage" /> class.
        /// </summary>
        public RuntimeImage(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public int Height { get; }
    }

    /// <summary>
    /// What a callout shows.
    /// </summary>
    public class CalloutDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalloutDefinition" /> class.
        /// </summary>
        public CalloutDefinition(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; }
    }

    /// <summary>
    /// How a move between viewpoints is paced.
    /// </summary>
    public enum AnimationCurve
    {
        /// <summary>At an even pace.</summary>
        Linear,

        /// <summary>Slow at the start and end.</summary>
        EaseInOut,
    }

    /// <summary>
    /// Whether a map view repeats the world across the date line.
    /// </summary>
    public enum WrapAroundMode
    {
        /// <summary>Repeats it where the map supports it.</summary>
        EnabledWhenSupported,

        /// <summary>Never repeats it.</summary>
        Disabled,
    }

    /// <summary>
    /// How a scene view draws the atmosphere.
    /// </summary>
    public enum AtmosphereEffect
    {
        /// <summary>No atmosphere.</summary>
        None,

        /// <summary>At the horizon only.</summary>
        HorizonOnly,

        /// <summary>Over the whole sky.</summary>
        Realistic,
    }

    /// <summary>
    /// How a scene view lights the scene by the sun.
    /// </summary>
    public enum LightingMode
    {
        /// <summary>No sunlight.</summary>
        NoLight,

        /// <summary>Sunlight without shadows.</summary>
        Light,

        /// <summary>Sunlight with shadows.</summary>
        LightAndShadows,
    }

    /// <summary>
    /// Whether a location is within a scene view.
    /// </summary>
    public enum LocationVisibility
    {
        /// <summary>The location is within the view.</summary>
        Visible,

        /// <summary>The location is off the view.</summary>
        NotVisible,
    }

    /// <summary>
    /// How a map view labels its layers.
    /// </summary>
    public class ViewLabelProperties
    {
    }

    /// <summary>
    /// Shows the device's location on a map view.
    /// </summary>
    public class LocationDisplay
    {
    }

    /// <summary>
    /// Lets the user draw geometries on a map view.
    /// </summary>
    public class SketchEditor
    {
    }

    /// <summary>
    /// The grid shown where a map view has no data.
    /// </summary>
    public class BackgroundGrid
    {
    }

    /// <summary>
    /// A coordinate grid drawn over a map view.
    /// </summary>
    public class Grid
    {
    }

    /// <summary>
    /// Which gestures a map view takes.
    /// </summary>
    public class MapViewInteractionOptions
    {
    }

    /// <summary>
    /// Which gestures a scene view takes.
    /// </summary>
    public class SceneViewInteractionOptions
    {
    }

    /// <summary>
    /// Steers a scene view's camera.
    /// </summary>
    public class CameraController
    {
    }
}

namespace Esri.ArcGISRuntime.UI.GeoAnalysis
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A layer of analyses over a scene.
    /// </summary>
    public class AnalysisOverlay
    {
    }

    /// <summary>
    /// The analysis overlays of a scene view.
    /// </summary>
    public class AnalysisOverlayCollection : Collection<AnalysisOverlay>
    {
    }
}
