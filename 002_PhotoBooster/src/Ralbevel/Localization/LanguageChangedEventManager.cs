using System;
using System.Windows;

namespace Ralbevel.Localization
{
  /// <summary>
  /// known weak event occurs when the language changes
  /// </summary>
  public class LanguageChangedEventManager : WeakEventManager
  {
    /// <summary>
    /// Adds the specified listener.
    /// </summary>
    public static void AddListener(TranslationManager source, IWeakEventListener listener)
    {
      // All callers share one manager per type, created on first use by CurrentManager.
      CurrentManager.ProtectedAddListener(source, listener); 
    }

    /// <summary>
    /// Removes the specified listener.
    /// </summary>
    public static void RemoveListener(TranslationManager source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedRemoveListener(source, listener);
    }

    private void OnLanguageChanged(object sender, System.EventArgs e)
    {
      DeliverEvent(sender, e);
    }

    /// <summary>
    /// Start listening to language change events.
    /// </summary>
    protected override void StartListening(object source)
    {
      TranslationManager provider = (TranslationManager)source;
      // The base class calls this when the first listener for a source is added. Only then is a
      // strong subscription to LanguageChanged made.
      provider.LanguageChanged += new System.EventHandler(this.OnLanguageChanged);
    }

    /// <summary>
    /// Stop listening to language change events.
    /// </summary>
    protected override void StopListening(object source)
    {
      TranslationManager provider = (TranslationManager)source;
      // A new delegate removes the old one because delegate equality compares target and method.
      provider.LanguageChanged -= new System.EventHandler(this.OnLanguageChanged);
    }

    private static LanguageChangedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(LanguageChangedEventManager);
        LanguageChangedEventManager manager = (LanguageChangedEventManager)GetCurrentManager(managerType);

        if (manager == null)
        {
          manager = new LanguageChangedEventManager();
          SetCurrentManager(managerType, manager);
        }

        return manager;
      }
    }
  }
}
