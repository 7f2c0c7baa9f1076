using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace Ralbevel.Localization
{
  /// <summary>
  /// this class provides the translation files in resx format
  /// </summary>
  public class ResxTranslationProvider : ITranslationProvider
  {
    readonly ResourceManager _resourceManager;

    /// <summary>
    /// Constructor
    /// </summary>
    public ResxTranslationProvider(string baseName, Assembly assembly)
    {
      _resourceManager = new ResourceManager(baseName, assembly);
    }

    /// <summary>
    /// translate for the given key
    /// </summary>
    public object Translate(string key)
    {
      // Looks up the current UI culture. An unknown key gives null, as ResourceManager.GetString
      // does.
      return _resourceManager.GetString(key);
    }

    /// <summary>
    /// the list of languages is not supported by this provider
    /// </summary>
    public IList<CultureInfo> Languages
    {
      // Reading this property always throws, so code that lists languages cannot use this
      // provider.
      get { throw new NotSupportedException(); }
    }
  }
}
