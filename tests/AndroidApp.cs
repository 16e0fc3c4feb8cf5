using Application = Android.App.Application;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Xaml;
using Xunit;

// Forms.Init and the renderers' registry are process-wide, as on a device: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GeoViews.Tests
{
    /// <summary>
    /// Does the Android app's part before each test: starts Xamarin.Forms, then shows views as the platform does.
    /// </summary>
    public abstract class AndroidApp
    {
        protected AndroidApp() => Forms.Init(Application.Context, null);

        /// <summary>
        /// Creates the view's renderer as the platform does and gives its control, the native view.
        /// </summary>
        protected static TNative Show<TNative>(GeoView view) => (TNative)(object)Platform.CreateRendererWithContext(view, Application.Context).View;

        /// <summary>
        /// Loads a page holding the XAML's views.
        /// </summary>
        protected static StackLayout LoadXaml(string views) => (StackLayout)new ContentPage().LoadFromXaml(
            "<ContentPage xmlns=\"http://xamarin.com/schemas/2014/forms\" xmlns:esri=\"clr-namespace:Esri.ArcGISRuntime.Xamarin.Forms;assembly=GeoViews\">" +
            "<StackLayout>" + views + "</StackLayout></ContentPage>").Content;
    }
}
