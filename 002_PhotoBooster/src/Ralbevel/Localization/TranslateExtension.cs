using System;
using System.Windows.Markup;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows;

namespace Ralbevel.Localization
{
  /// <summary>
  /// markup extension, which adresses the translation manager to create a new binding
  /// </summary>
  public class TranslateExtension : MarkupExtension
  {
    string _key;

    /// <summary>
    /// Constructor
    /// </summary>
    public TranslateExtension(string key)
    {
      _key = key;
    }

    /// <summary>
    /// The translation key.
    /// </summary>
    [ConstructorArgument("key")]
    public string Key
    {
      get { return _key; }
      set { _key = value; }
    }
        
    /// <summary> 
    /// Creates a new binding to the <see cref="TranslationData"/> object every time it is called. 
    /// Offers the possiblity to use the current language in binding expressions.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      // Design mode is read from the default metadata of IsInDesignModeProperty and copied into
      // the manager on every call. XmlResourceReader relies on it to choose where files are read
      // from.
      if(!(bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
      {
        TranslationManager.Instance.IsInDesignMode = false;
      }
      else
      {        
        TranslationManager.Instance.IsInDesignMode = true;
      }            

      // Each use gets its own TranslationData, so every bound property refreshes by itself when
      // the language changes.
      Binding b = new Binding("Value")
      {
        Source = new TranslationData(_key)
      };
      return b.ProvideValue(serviceProvider);
    }
  }
}
