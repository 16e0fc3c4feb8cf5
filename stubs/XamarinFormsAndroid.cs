// Stand-in for Xamarin.Forms' Android platform assembly (a host platform, not rebuilt): Forms.Init,
// ExportRendererAttribute, Platform.CreateRendererWithContext and ViewRenderer. Everything else of
// Xamarin.Forms is the real package; renderers are registered and found through its own Registrar.
namespace Xamarin.Forms
{
    using System;
    using global::Android.Content;
    using global::Android.OS;
    using global::Xamarin.Forms.Internals;

    /// <summary>
    /// Starts Xamarin.Forms on Android.
    /// </summary>
    public static class Forms
    {
        /// <summary>
        /// Sets the platform services, then registers every renderer that the app's assemblies export.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new Platform.Android.PlatformServices();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    /// <summary>
    /// Exports a renderer for a type of element.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportRendererAttribute" /> class.
        /// </summary>
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Util;
    using global::Android.Views;
    using global::Xamarin.Forms.Internals;

    /// <summary>
    /// The platform services of Android: work runs on the calling thread, which stands for the UI thread.
    /// </summary>
    internal class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        /// <summary>
        /// Gives the loaded assemblies and all that they reference, as an app holds all of its assemblies.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            var found = AppDomain.CurrentDomain.GetAssemblies().ToList();
            var names = new HashSet<string>(found.Select(assembly => assembly.FullName));
            for (int i = 0; i < found.Count; i++)
            {
                foreach (var name in found[i].GetReferencedAssemblies().Where(name => names.Add(name.FullName)))
                    found.Add(Assembly.Load(name));
            }
            return found.ToArray();
        }

        public OSAppTheme RequestedTheme => throw new NotSupportedException();

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }

    /// <summary>
    /// Creates the renderers of elements.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Creates the registered renderer of the element, sets its element and lays its view out to the display.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context);
            renderer.SetElement(element);
            var metrics = new DisplayMetrics();
            context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.GetMetrics(metrics);
            renderer.View.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
            return renderer;
        }
    }

    /// <summary>
    /// Shows an element with an Android view.
    /// </summary>
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        /// <summary>
        /// Gets the element shown.
        /// </summary>
        VisualElement Element { get; }

        /// <summary>
        /// Gets the Android view that shows the element.
        /// </summary>
        global::Android.Views.View View { get; }

        /// <summary>
        /// Sets the element to show.
        /// </summary>
        void SetElement(VisualElement element);
    }

    /// <summary>
    /// The arguments of a change of the element that a renderer shows.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElementChangedEventArgs{TElement}" /> class.
        /// </summary>
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        /// <summary>
        /// Gets the element shown before.
        /// </summary>
        public TElement OldElement { get; }

        /// <summary>
        /// Gets the element shown now.
        /// </summary>
        public TElement NewElement { get; }
    }

    /// <summary>
    /// Shows a Forms view with a native Android view, its control, which is also the renderer's view.
    /// </summary>
    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer
        where TView : global::Xamarin.Forms.View
        where TNativeView : global::Android.Views.View
    {
        /// <summary>
        /// Gets the element shown.
        /// </summary>
        public TView Element { get; private set; }

        /// <summary>
        /// Gets the native view that shows the element.
        /// </summary>
        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        global::Android.Views.View IVisualElementRenderer.View => Control;

        /// <summary>
        /// Gets a value indicating whether disposing the renderer disposes its control.
        /// </summary>
        protected virtual bool ManageNativeControlLifetime => true;

        /// <summary>
        /// Sets the element to show and raises <see cref="OnElementChanged" />.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        /// <summary>
        /// Called when the element shown changes.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        /// <summary>
        /// Sets the native view that shows the element.
        /// </summary>
        protected void SetNativeControl(TNativeView control) => Control = control;

        /// <summary>
        /// Releases the renderer, and its control where <see cref="ManageNativeControlLifetime" /> says so.
        /// </summary>
        public void Dispose()
        {
            if (ManageNativeControlLifetime)
                Control?.Dispose();
        }
    }
}
