/*
 * Binding source for one translation key: Value asks the translation manager for the current text,
 * and each language change raises PropertyChanged for Value so bound targets read it again. It
 * subscribes through the weak event manager when constructed, so the manager does not keep it
 * alive; Dispose removes that subscription, while the finalizer path does not.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Ralbevel.Localization;


namespace Ralbevel.Localization
{
  /// <summary>
  /// A dynamic object with only one property "Value" which is bindable.
  /// </summary>
  public class TranslationData : IWeakEventListener, INotifyPropertyChanged, IDisposable
  {
    string _key;
    PropertyChangedEventHandler propertyChanged;

    /// <summary>
    /// Constructor
    /// </summary>
    public TranslationData(string key)
    { 
      _key = key;
      LanguageChangedEventManager.AddListener(TranslationManager.Instance, this);
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~TranslationData()
    {
      Dispose(false);
    }

    /// <summary>
    /// dispose
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if(disposing)
      {
        LanguageChangedEventManager.RemoveListener(TranslationManager.Instance, this);
      }
    }

    /// <summary>
    /// dispose implementation
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns a translated string for the key.
    /// </summary>
    public object Value
    {
      get { return TranslationManager.Instance.Translate(_key); }
      // The setter ignores the value, so writes through the binding change nothing.
      set { }
    }

    /// <summary>
    /// translation events
    /// </summary>
    public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
      // Events from any other manager type are reported back as unhandled by returning false.
      if (managerType == typeof(LanguageChangedEventManager))
      {
        OnLanguageChanged(sender, e);
        return true;
      }

      return false;
    }

    void OnLanguageChanged(object sender, System.EventArgs e)
    {
      // No attached handler means no binding is listening, so nothing is raised.
      if (propertyChanged != null)
      {
        propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Value"));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        PropertyChangedEventHandler oldHandler;
        PropertyChangedEventHandler currentHandler = this.propertyChanged;
        
        // Lock-free add: build a combined delegate from the snapshot and store it only if the
        // field still holds that snapshot; if another thread changed it meanwhile, retry with the
        // new value.
        do
        {
          oldHandler = currentHandler;
          PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
          currentHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newHandler, oldHandler);
        } while (currentHandler != oldHandler);

      }
      remove
      {
        PropertyChangedEventHandler oldHandler;
        PropertyChangedEventHandler currentHandler = this.propertyChanged;
        do
        {
          // Same compare-and-swap loop as add, removing the handler from the latest snapshot.
          oldHandler = currentHandler;
          PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
          currentHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newHandler, oldHandler);
        } while (currentHandler != oldHandler);
      }
    }
  }
}
