/*
 * Wraps the translation manager's languages in a collection view whose current item selects the
 * manager's current language.
 */
using System.Windows.Data;
using System.ComponentModel;


namespace Ralbevel.Localization
{
  class LanguageViewModel
  {
    public ICollectionView Languages
    {
      get;
      private set;
    }
    public LanguageViewModel()
    {
      this.Languages = CollectionViewSource.GetDefaultView(TranslationManager.Instance.Languages);
      this.Languages.MoveCurrentTo(TranslationManager.Instance.CurrentLanguage);
      // Selecting an item writes it back as the current language.
      this.Languages.CurrentChanged += (s, e) => TranslationManager.Instance.CurrentLanguage = (System.Globalization.CultureInfo)Languages.CurrentItem;
    }
  }
}
