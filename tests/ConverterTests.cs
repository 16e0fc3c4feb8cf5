/*
 * Checks that a map or scene reaches its native view, whether it is set from a XAML attribute
 * string or built by MapConverter and SceneConverter. The converters take a Uri or a PortalItem,
 * and both must refuse relative strings and other source types. Each test runs after the Forms
 * start-up done by the AndroidApp base constructor.
 */
using System;
using System.ComponentModel;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Portal;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Xunit;
using Native = Esri.ArcGISRuntime.UI.Controls;

namespace GeoViews.Tests
{
    /// <summary>
    /// A map or scene given in XAML or to the converters reaches the native views.
    /// </summary>
    public class ConverterTests : AndroidApp
    {
        [Fact]
        public void MapFromXamlReachesTheNativeMapView()
        {
            // The attribute string passes through the Map property's converter while the XAML
            // loads. Children[0] is the only view in the StackLayout that LoadXaml wraps around
            // it.
            var mapView = (MapView)LoadXaml("<esri:MapView Map=\"https://www.example.com/maps/streets\" />").Children[0];

            Assert.Equal(new Uri("https://www.example.com/maps/streets"), Show<Native.MapView>(mapView).Map.Uri);
        }

        [Fact]
        public void SceneFromXamlReachesTheNativeSceneView()
        {
            var sceneView = (SceneView)LoadXaml("<esri:SceneView Scene=\"https://www.example.com/scenes/city\" />").Children[0];

            Assert.Equal(new Uri("https://www.example.com/scenes/city"), Show<Native.SceneView>(sceneView).Scene.Uri);
        }

        [Fact]
        public void ConvertersTakeAUriOrAPortalItem()
        {
            var uri = new Uri("https://www.example.com/items/1");
            var item = new PortalItem("1a2b");

            // A Uri becomes the Uri of the Map or Scene and is compared by value. A PortalItem is
            // kept as the very same instance, so Assert.Same is used for it.
            Assert.Equal(uri, ((Map)new MapConverter().ConvertFrom(uri)).Uri);
            Assert.Same(item, ((Map)new MapConverter().ConvertFrom(item)).Item);
            Assert.Equal(uri, ((Scene)new SceneConverter().ConvertFrom(uri)).Uri);
            Assert.Same(item, ((Scene)new SceneConverter().ConvertFrom(item)).Item);
        }

        [Theory]
        [InlineData(typeof(MapConverter))]
        [InlineData(typeof(SceneConverter))]
        public void ConvertersRefuseRelativeStringsAndOtherTypes(Type converterType)
        {
            var converter = (TypeConverter)Activator.CreateInstance(converterType);

            // A string with no scheme cannot form an absolute Uri, so this throws
            // UriFormatException. An int is refused twice: CanConvertFrom returns false, and
            // ConvertFrom throws NotSupportedException.
            Assert.Throws<UriFormatException>(() => converter.ConvertFrom("maps/streets"));
            Assert.False(converter.CanConvertFrom(typeof(int)));
            Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(42));
        }
    }
}
