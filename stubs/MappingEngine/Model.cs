// Stand-in for the mapping engine's model types (an engine and renderer, not rebuilt): plain holders of
// what they are given, for the native views to take and give. No projection, drawing or network: a
// map or scene made from a Uri or a portal item only holds it.
namespace Esri.ArcGISRuntime
{
    using System;

    /// <summary>
    /// A span of time that a view shows its data for.
    /// </summary>
    public class TimeExtent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeExtent" /> class.
        /// </summary>
        public TimeExtent(DateTimeOffset startTime, DateTimeOffset endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Gets the start of the span.
        /// </summary>
        public DateTimeOffset StartTime { get; }

        /// <summary>
        /// Gets the end of the span.
        /// </summary>
        public DateTimeOffset EndTime { get; }
    }
}

namespace Esri.ArcGISRuntime.Geometry
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A coordinate system, by its well-known id.
    /// </summary>
    public class SpatialReference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpatialReference" /> class.
        /// </summary>
        public SpatialReference(int wkid)
        {
            Wkid = wkid;
        }

        /// <summary>
        /// Gets the well-known id.
        /// </summary>
        public int Wkid { get; }
    }

    /// <summary>
    /// A shape in map units.
    /// </summary>
    public abstract class Geometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Geometry" /> class.
        /// </summary>
        protected Geometry(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        /// <summary>
        /// Gets the coordinate system of the shape.
        /// </summary>
        public SpatialReference SpatialReference { get; }

        /// <summary>
        /// Gets the smallest envelope that holds the shape.
        /// </summary>
        public abstract Envelope Extent { get; }
    }

    /// <summary>
    /// A point.
    /// </summary>
    public class MapPoint : Geometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPoint" /> class.
        /// </summary>
        public MapPoint(double x, double y, SpatialReference spatialReference = null) : this(x, y, 0, spatialReference)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapPoint" /> class with a height.
        /// </summary>
        public MapPoint(double x, double y, double z, SpatialReference spatialReference = null) : base(spatialReference)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Gets the x coordinate.
        /// </summary>
        public double X { get; }

        /// <summary>
        /// Gets the y coordinate.
        /// </summary>
        public double Y { get; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Z { get; }

        /// <inheritdoc />
        public override Envelope Extent => new Envelope(X, Y, X, Y, SpatialReference);
    }

    /// <summary>
    /// A rectangle along the axes.
    /// </summary>
    public class Envelope : Geometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Envelope" /> class.
        /// </summary>
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference = null) : base(spatialReference)
        {
            XMin = xMin;
            YMin = yMin;
            XMax = xMax;
            YMax = yMax;
        }

        /// <summary>
        /// Gets the least x.
        /// </summary>
        public double XMin { get; }

        /// <summary>
        /// Gets the least y.
        /// </summary>
        public double YMin { get; }

        /// <summary>
        /// Gets the greatest x.
        /// </summary>
        public double XMax { get; }

        /// <summary>
        /// Gets the greatest y.
        /// </summary>
        public double YMax { get; }

        /// <inheritdoc />
        public override Envelope Extent => this;
    }

    /// <summary>
    /// A closed ring of points.
    /// </summary>
    public class Polygon : Geometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Polygon" /> class.
        /// </summary>
        public Polygon(IEnumerable<MapPoint> points, SpatialReference spatialReference = null) : base(spatialReference)
        {
            Points = points.ToList();
        }

        /// <summary>
        /// Gets the points of the ring.
        /// </summary>
        public IReadOnlyList<MapPoint> Points { get; }

        /// <inheritdoc />
        public override Envelope Extent =>
            new Envelope(Points.Min(p => p.X), Points.Min(p => p.Y), Points.Max(p => p.X), Points.Max(p => p.Y), SpatialReference);
    }
}

namespace Esri.ArcGISRuntime.Data
{
    /// <summary>
    /// Something with a shape on the map: a graphic, or an element of a layer.
    /// </summary>
    public interface GeoElement
    {
        /// <summary>
        /// Gets the shape.
        /// </summary>
        Geometry.Geometry Geometry { get; }
    }
}

namespace Esri.ArcGISRuntime.Portal
{
    /// <summary>
    /// An item of a portal, by its id.
    /// </summary>
    public class PortalItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PortalItem" /> class.
        /// </summary>
        public PortalItem(string itemId)
        {
            ItemId = itemId;
        }

        /// <summary>
        /// Gets the id of the item.
        /// </summary>
        public string ItemId { get; }
    }
}

namespace Esri.ArcGISRuntime.Mapping
{
    using System;
    using System.Collections.Generic;
    using Esri.ArcGISRuntime.Data;
    using Esri.ArcGISRuntime.Geometry;
    using Esri.ArcGISRuntime.Portal;

    /// <summary>
    /// What a viewpoint is given as.
    /// </summary>
    public enum ViewpointType
    {
        /// <summary>A centre point and a scale.</summary>
        CenterAndScale,

        /// <summary>A geometry to fit in the view.</summary>
        BoundingGeometry,
    }

    /// <summary>
    /// Where a view looks: a centre and scale, or a geometry to fit; with a rotation in degrees.
    /// </summary>
    public class Viewpoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Viewpoint" /> class at a centre and scale.
        /// </summary>
        public Viewpoint(MapPoint center, double scale, double rotation = 0)
        {
            TargetGeometry = center;
            TargetScale = scale;
            Rotation = rotation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viewpoint" /> class that fits a geometry.
        /// </summary>
        public Viewpoint(Esri.ArcGISRuntime.Geometry.Geometry boundingGeometry, double rotation = 0)
        {
            TargetGeometry = boundingGeometry;
            TargetScale = double.NaN;
            Rotation = rotation;
        }

        /// <summary>
        /// Gets the centre or the geometry to fit.
        /// </summary>
        public Esri.ArcGISRuntime.Geometry.Geometry TargetGeometry { get; }

        /// <summary>
        /// Gets the scale; NaN where the geometry is to be fitted.
        /// </summary>
        public double TargetScale { get; }

        /// <summary>
        /// Gets the rotation in degrees.
        /// </summary>
        public double Rotation { get; }
    }

    /// <summary>
    /// A named viewpoint.
    /// </summary>
    public class Bookmark
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bookmark" /> class.
        /// </summary>
        public Bookmark(string name, Viewpoint viewpoint)
        {
            Name = name;
            Viewpoint = viewpoint;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the viewpoint.
        /// </summary>
        public Viewpoint Viewpoint { get; }
    }

    /// <summary>
    /// A position and direction of a scene's camera.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Camera" /> class.
        /// </summary>
        public Camera(MapPoint location, double heading, double pitch, double roll)
        {
            Location = location;
            Heading = heading;
            Pitch = pitch;
            Roll = roll;
        }

        /// <summary>
        /// Gets the position, its height the altitude.
        /// </summary>
        public MapPoint Location { get; }

        /// <summary>
        /// Gets the heading in degrees.
        /// </summary>
        public double Heading { get; }

        /// <summary>
        /// Gets the pitch in degrees.
        /// </summary>
        public double Pitch { get; }

        /// <summary>
        /// Gets the roll in degrees.
        /// </summary>
        public double Roll { get; }
    }

    /// <summary>
    /// A layer of a map or scene, holding its elements.
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the credit for the layer's data.
        /// </summary>
        public string Attribution { get; set; }

        /// <summary>
        /// Gets the elements of the layer.
        /// </summary>
        public IList<GeoElement> Elements { get; } = new List<GeoElement>();
    }

    /// <summary>
    /// Whether a view shows a layer.
    /// </summary>
    public enum LayerViewStatus
    {
        /// <summary>The layer is in the view's map or scene.</summary>
        Active,

        /// <summary>The layer is not shown.</summary>
        NotVisible,
    }

    /// <summary>
    /// The state of a layer in a view.
    /// </summary>
    public class LayerViewState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayerViewState" /> class.
        /// </summary>
        public LayerViewState(LayerViewStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        public LayerViewStatus Status { get; }
    }

    /// <summary>
    /// The arguments of a change of a layer's state in a view.
    /// </summary>
    public class LayerViewStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayerViewStateChangedEventArgs" /> class.
        /// </summary>
        public LayerViewStateChangedEventArgs(Layer layer, LayerViewState layerViewState)
        {
            Layer = layer;
            LayerViewState = layerViewState;
        }

        /// <summary>
        /// Gets the layer.
        /// </summary>
        public Layer Layer { get; }

        /// <summary>
        /// Gets its new state.
        /// </summary>
        public LayerViewState LayerViewState { get; }
    }

    /// <summary>
    /// The elements of one layer found by an identify.
    /// </summary>
    public class IdentifyLayerResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdentifyLayerResult" /> class.
        /// </summary>
        public IdentifyLayerResult(Layer layerContent, IReadOnlyList<GeoElement> geoElements)
        {
            LayerContent = layerContent;
            GeoElements = geoElements;
        }

        /// <summary>
        /// Gets the layer.
        /// </summary>
        public Layer LayerContent { get; }

        /// <summary>
        /// Gets the elements found.
        /// </summary>
        public IReadOnlyList<GeoElement> GeoElements { get; }
    }

    /// <summary>
    /// What a map and a scene have in common: where they come from, their coordinate system and their layers.
    /// </summary>
    public abstract class GeoModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoModel" /> class.
        /// </summary>
        protected GeoModel(Uri uri, PortalItem item)
        {
            Uri = uri;
            Item = item;
        }

        /// <summary>
        /// Gets the address it was made from, if any.
        /// </summary>
        public Uri Uri { get; }

        /// <summary>
        /// Gets the portal item it was made from, if any.
        /// </summary>
        public PortalItem Item { get; }

        /// <summary>
        /// Gets or sets the coordinate system.
        /// </summary>
        public SpatialReference SpatialReference { get; set; }

        /// <summary>
        /// Gets the layers shown over the base.
        /// </summary>
        public IList<Layer> OperationalLayers { get; } = new List<Layer>();
    }

    /// <summary>
    /// A map.
    /// </summary>
    public class Map : GeoModel
    {
        /// <summary>
        /// Initializes a new, empty instance of the <see cref="Map" /> class.
        /// </summary>
        public Map() : base(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Map" /> class from an address.
        /// </summary>
        public Map(Uri uri) : base(uri, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Map" /> class from a portal item.
        /// </summary>
        public Map(PortalItem item) : base(null, item)
        {
        }
    }

    /// <summary>
    /// A scene.
    /// </summary>
    public class Scene : GeoModel
    {
        /// <summary>
        /// Initializes a new, empty instance of the <see cref="Scene" /> class.
        /// </summary>
        public Scene() : base(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Scene" /> class from an address.
        /// </summary>
        public Scene(Uri uri) : base(uri, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Scene" /> class from a portal item.
        /// </summary>
        public Scene(PortalItem item) : base(null, item)
        {
        }
    }
}
