using Esri.ArcGISRuntime.Geometry;
using System;
using Xamarin.Forms;

namespace Esri.ArcGISRuntime.Xamarin.Forms
{
    /// <summary>
    /// Wraps the native input arguments so shared code sees Forms points, not native points.
    /// </summary>
    public sealed class GeoViewInputEventArgs : EventArgs
    {
        /// <summary>
        /// All members read from or write to this one native instance.
        /// </summary>
        private Esri.ArcGISRuntime.UI.Controls.GeoViewInputEventArgs _args;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoViewInputEventArgs"/> class.
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal GeoViewInputEventArgs(Esri.ArcGISRuntime.UI.Controls.GeoViewInputEventArgs args)
        {
            _args = args;
        }

        /// <summary>
        /// Gets the screen position at which the user interaction occurred, in view pixel coordinates.
        /// </summary>
        /// <remarks>Only x and y components are assigned to this value.</remarks>
        public Point Position => new Point(_args.Position.X, _args.Position.Y);

        /// <summary>
        /// Gets the geographic location of the user interaction point.
        /// </summary>
        public MapPoint Location => _args.Location;

        /// <summary>
        /// Gets or sets a value indicating whether this event has been handled.
        /// </summary>
        /// <value><c>true</c> if handled; otherwise, <c>false</c>.</value>
        public bool Handled
        {
            // Handled is read from the native arguments, so a value set in native code is seen
            // here as well.
            get => _args.Handled;
            // The flag is written through to the native arguments. This lets a shared handler mark
            // the native event as handled.
            set => _args.Handled = value;
        }
    }
}
