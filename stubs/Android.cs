// Stand-in for Android's API (a device, not rebuilt): the application context, its window manager and
// one display whose settings (a common phone by default) a test may change, JavaCast, PointF, a view
// sized by its layout, and Bundle. Only the members that the library, the other stand-ins, the example
// and the tests call.
namespace Java.Lang
{
    using System;
    using System.Threading;
    using global::Android.Runtime;

    /// <summary>
    /// Base of every Android object: its handle is non-zero until it is disposed.
    /// </summary>
    public class Object : IJavaObject
    {
        private static long lastHandle;

        /// <summary>
        /// Gets the handle of the object; <see cref="IntPtr.Zero" /> once it is disposed.
        /// </summary>
        public IntPtr Handle { get; private set; } = new IntPtr(Interlocked.Increment(ref lastHandle));

        /// <summary>
        /// Releases the object.
        /// </summary>
        public void Dispose() => Handle = IntPtr.Zero;
    }
}

namespace Android.Runtime
{
    using System;

    /// <summary>
    /// An object that lives on the Android side.
    /// </summary>
    public interface IJavaObject : IDisposable
    {
        /// <summary>
        /// Gets the handle of the object.
        /// </summary>
        IntPtr Handle { get; }
    }

    /// <summary>
    /// Casts between Android types.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Casts the object to the given Android type; throws <see cref="InvalidCastException" /> when it is not one.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }
}

namespace Android.OS
{
    /// <summary>
    /// The saved state handed to an activity.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.App
{
    using global::Android.Content;

    /// <summary>
    /// The running application.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// Gets the application's context.
        /// </summary>
        public static Context Context { get; } = new Context();
    }
}

namespace Android.Content
{
    using global::Android.Views;

    /// <summary>
    /// Gives the system services.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        /// <summary>
        /// The name of the window manager's service.
        /// </summary>
        public const string WindowService = "window";

        /// <summary>
        /// The one window manager of the device, whichever context asks.
        /// </summary>
        private static readonly WindowManager windowManager = new WindowManager();

        /// <summary>
        /// Gets the system service of that name: <see cref="WindowService" /> gives the window manager; other services are not on this device.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == WindowService ? windowManager : null;
    }
}

namespace Android.Util
{
    /// <summary>
    /// The size and density of a display, filled by <see cref="Views.Display.GetMetrics" />.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Gets or sets the pixels per device-independent unit.
        /// </summary>
        public float Density { get; set; }

        /// <summary>
        /// Gets or sets the width in pixels.
        /// </summary>
        public int WidthPixels { get; set; }

        /// <summary>
        /// Gets or sets the height in pixels.
        /// </summary>
        public int HeightPixels { get; set; }
    }
}

namespace Android.Graphics
{
    /// <summary>
    /// A point in view pixels.
    /// </summary>
    public class PointF
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointF" /> class.
        /// </summary>
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Gets the horizontal pixel, from the left.
        /// </summary>
        public float X { get; }

        /// <summary>
        /// Gets the vertical pixel, from the top.
        /// </summary>
        public float Y { get; }
    }
}

namespace Android.Views
{
    using global::Android.Runtime;
    using global::Android.Util;

    /// <summary>
    /// The device's window manager.
    /// </summary>
    public interface IWindowManager : IJavaObject
    {
        /// <summary>
        /// Gets the display the windows are shown on.
        /// </summary>
        Display DefaultDisplay { get; }
    }

    /// <summary>
    /// The window manager that <see cref="Content.Context.GetSystemService" /> gives for <see cref="Content.Context.WindowService" />.
    /// </summary>
    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>
    /// The device's display. Its settings are those of a common phone until a test changes them.
    /// </summary>
    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Gets or sets the pixels per device-independent unit.
        /// </summary>
        public float Density { get; set; } = 2.625f;

        /// <summary>
        /// Gets or sets the width in pixels.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;

        /// <summary>
        /// Gets or sets the height in pixels.
        /// </summary>
        public int HeightPixels { get; set; } = 1920;

        /// <summary>
        /// Fills the metrics with this display's density and pixel size.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.Density = Density;
            outMetrics.WidthPixels = WidthPixels;
            outMetrics.HeightPixels = HeightPixels;
        }
    }

    /// <summary>
    /// A view on the screen, sized by its layout.
    /// </summary>
    public class View : Java.Lang.Object
    {
        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Places the view within its parent, in pixels.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            Width = r - l;
            Height = b - t;
        }
    }
}
