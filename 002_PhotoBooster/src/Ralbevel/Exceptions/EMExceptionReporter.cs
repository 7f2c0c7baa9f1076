using System;
using System.Windows;

namespace Ralbevel.Exceptions
{
  /// <summary>
  /// Reports an exception that no one handled: its message is shown to the user when the
  /// reporter is created.
  /// </summary>
  public class EMExceptionReporter
  {
    /// <summary>
    /// Constructor; null reports nothing
    /// </summary>
    public EMExceptionReporter(Exception ex)
    {
      if (ex == null)
      {
        return;
      }
      MessageBox.Show(ex.Message, ex.GetType().Name, MessageBoxButton.OK, MessageBoxImage.Error);
    }
  }
}
