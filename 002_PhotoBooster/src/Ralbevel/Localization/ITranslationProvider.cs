using System.Collections.Generic;
using System.Globalization;

namespace Ralbevel.Localization
{
  /// <summary>
  /// a source of translated texts
  /// </summary>
  public interface ITranslationProvider
  {
    /// <summary>
    /// translate the key
    /// </summary>
    object Translate(string key);

    /// <summary>
    /// Gets the list of supported languages.
    /// </summary>
    IList<CultureInfo> Languages { get; }
  }
}
