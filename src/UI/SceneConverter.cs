/*
 * Lets XAML set a Scene-typed value from a string, a Uri or a PortalItem. A string is first turned
 * into a Uri, and a Uri or a PortalItem becomes a new Scene built from it. Any other value is
 * passed to the base TypeConverter.
 */
using System;
using System.Globalization;
using Esri.ArcGISRuntime.Portal;
using Xamarin.Forms;

namespace Esri.ArcGISRuntime.UI
{
  /// <summary>
  /// Converter class for a scene in XAML.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class SceneConverter : System.ComponentModel.TypeConverter
  {
    public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
    {
      return (sourceType == typeof(string) || sourceType == typeof(Uri) || sourceType == typeof(PortalItem));
    }

    public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof(Mapping.Scene) || base.CanConvertTo(context, destinationType);
    }

    public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string)
      {
        // Uri's string constructor throws UriFormatException on relative or malformed text, so
        // such an attribute fails to convert.
        value = new Uri(value as string);
      }

      if (value is Uri)
      {
        return new Mapping.Scene(value as Uri);
      }

      if (value is PortalItem)
      {
        return new Mapping.Scene(value as PortalItem);
      }

      return base.ConvertFrom(context, culture, value);
    }
  }
}
