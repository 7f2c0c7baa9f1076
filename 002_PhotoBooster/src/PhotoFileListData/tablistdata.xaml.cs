/*
 * An observable collection of photo list items, so bound WPF views follow changes.
 */
using System.Collections.ObjectModel;

namespace PhotoFileListData
{
  #region PhotoFileList
  public class PhotoFileList : ObservableCollection<PhotoFileListItem>
  {
    public PhotoFileList()
      : base()
    {
    }
  }
  #endregion
}
