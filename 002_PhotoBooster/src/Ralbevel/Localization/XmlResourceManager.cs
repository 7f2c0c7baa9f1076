using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Ralbevel.Localization
{
  /// <summary>
  /// A replacement for the WPF resource manager, because of bugfixing in the first place
  /// </summary>
  public sealed class XmlResourceManager : ResourceManager, IDisposable
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public XmlResourceManager(string baseName, Assembly assembly, Type usingResourceSet)
      : base(baseName, assembly, usingResourceSet)
    {
    }

    /// <summary>
    /// overidden method for internal reasons
    /// </summary>
    protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
    {
      // see http://blogs.msdn.com/b/msbuild/archive/2006/11/03/msbuild-resources-0-initializecomponent-exceptions-each-subsequent-window-creation-slower-and-slower.aspx
      if (culture == null)
        throw new ArgumentNullException("culture");

      // An invariant culture has an empty name. It is replaced by the thread's UI culture so the
      // lookup still targets a concrete language.
      if (string.IsNullOrEmpty(culture.Name))
        culture = Thread.CurrentThread.CurrentUICulture;
      
      // Only five-character names such as "de-DE" ever get a set. For others, e.g. "de", this
      // returns null, and tryParents is not used.
      if(culture.Name.Length == 5 && !ResourceSets.Contains(culture.Name) && createIfNotExists)
      {
        // Sets are cached by culture name, so each language file is read once per manager.
        ResourceSets.Add(culture.Name, new XmlResourceSet(culture));
      }

      return (XmlResourceSet)(ResourceSets[culture.Name]);
    }
    
    /// <summary>
    /// free all resources
    /// </summary>       
    public void Dispose()
    {
      ReleaseAllResources();
      GC.SuppressFinalize(this);
    }
  }
}
