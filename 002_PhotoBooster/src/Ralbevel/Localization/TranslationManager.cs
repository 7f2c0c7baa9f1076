using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Ralbevel.Localization
{
  /// <summary>
  /// Holds the current language and hands out the texts of the program's translation files
  /// (translation\&lt;assembly&gt;_xx-XX.xml beside the executable).
  /// </summary>
  public class TranslationManager
  {
    static TranslationManager m_instance;

    readonly ITranslationProvider m_provider;

    /// <summary>
    /// raised after the current language was switched
    /// </summary>
    public event EventHandler LanguageChanged;

    private TranslationManager()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      m_provider = new XMLTranslationProvider(assembly.GetName().Name, assembly);

      // The user's language when a translation exists for it, else English.
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
      if (!m_provider.Languages.Contains(culture))
      {
        culture = new CultureInfo("en-US");
      }
      SetCulture(culture);
    }

    /// <summary>
    /// the one manager of the program
    /// </summary>
    public static TranslationManager Instance
    {
      get
      {
        if (m_instance == null)
        {
          m_instance = new TranslationManager();
        }
        return m_instance;
      }
    }

    /// <summary>
    /// true while a designer loads the views
    /// </summary>
    public bool IsInDesignMode { get; set; }

    /// <summary>
    /// The texts are looked up in the UI culture of the thread that asks, so background workers
    /// get the current language too.
    /// </summary>
    public CultureInfo CurrentLanguage
    {
      get { return Thread.CurrentThread.CurrentUICulture; }
      set
      {
        if (value == null || value.Equals(CurrentLanguage))
        {
          return;
        }
        SetCulture(value);
        if (LanguageChanged != null)
        {
          LanguageChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets the list of languages that have a translation file.
    /// </summary>
    public IList<CultureInfo> Languages
    {
      get { return m_provider.Languages; }
    }

    /// <summary>
    /// translate the key; null when the key is unknown
    /// </summary>
    public object Translate(string key)
    {
      return m_provider.Translate(key);
    }

    /// <summary>
    /// the translated text of the key
    /// </summary>
    public string GetString(string key)
    {
      return Translate(key) as string;
    }

    static void SetCulture(CultureInfo culture)
    {
      Thread.CurrentThread.CurrentUICulture = culture;
      CultureInfo.DefaultThreadCurrentUICulture = culture;
    }
  }
}
