using System;
using System.Resources;
using System.Globalization;

namespace Ralbevel.Localization
{
  /// <summary>
  /// ResourceSet for our individual XmlResourceReader
  /// </summary>
  public class XmlResourceSet : ResourceSet
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public XmlResourceSet(CultureInfo cultureInfo)
      : base(new XmlResourceReader(cultureInfo))
    {
    }

    /// <summary>
    /// return the resource reader, which is used by this resource set
    /// </summary>
    public override Type GetDefaultReader()
    {
      // Names the reader type expected by the base ResourceSet. The actual content always comes
      // from the XmlResourceReader passed to the base constructor.
      return typeof(XmlResourceReader);
    }
  }
}
