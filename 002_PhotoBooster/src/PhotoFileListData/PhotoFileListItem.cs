/*
 * Holds one photo's file details, EXIF texts and edit settings as plain properties, and raises
 * PropertyChanged when one of them takes a new value, so a bound view can follow the item. Every
 * setter goes through SetValue, which compares the old and new value, stores the new one and names
 * the property through CallerMemberName. The class keeps no rules between properties: it checks no
 * ranges, parses no text and ties no flag to another, so that is left to the code that fills it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PhotoFileListData
{
  #region PhotoFileListItem
  /// <summary>
  /// One photo of the list: its file data, EXIF information and the per-photo edit settings.
  /// Every change is announced through PropertyChanged.
  /// </summary>
  public class PhotoFileListItem : INotifyPropertyChanged
  {
    /// <summary>
    /// Carries the changed property's name; it is not raised when a setter gets the value the field
    /// already holds.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    private string m_fileLink;
    public string FileLink
    {
      get { return m_fileLink; }
      set { SetValue(ref m_fileLink, value); }
    }

    private string m_fileName;
    public string FileName
    {
      get { return m_fileName; }
      set { SetValue(ref m_fileName, value); }
    }

    private string m_fileFormat;
    public string FileFormat
    {
      get { return m_fileFormat; }
      set { SetValue(ref m_fileFormat, value); }
    }

    /// <summary>
    /// The size, dates and EXIF values are stored as text exactly as the caller formats them;
    /// nothing here parses them.
    /// </summary>
    private string m_fileSize;
    public string FileSize
    {
      get { return m_fileSize; }
      set { SetValue(ref m_fileSize, value); }
    }

    private string m_fileDateLastChanged;
    public string FileDateLastChanged
    {
      get { return m_fileDateLastChanged; }
      set { SetValue(ref m_fileDateLastChanged, value); }
    }

    private string m_fileResolution;
    public string FileResolution
    {
      get { return m_fileResolution; }
      set { SetValue(ref m_fileResolution, value); }
    }

    private string m_fileCaptureDate;
    public string FileCaptureDate
    {
      get { return m_fileCaptureDate; }
      set { SetValue(ref m_fileCaptureDate, value); }
    }

    private string m_fileCamera;
    public string FileCamera
    {
      get { return m_fileCamera; }
      set { SetValue(ref m_fileCamera, value); }
    }

    private string m_fileSoftware;
    public string FileSoftware
    {
      get { return m_fileSoftware; }
      set { SetValue(ref m_fileSoftware, value); }
    }

    private string m_fileGpsLatitude;
    public string FileGpsLatitude
    {
      get { return m_fileGpsLatitude; }
      set { SetValue(ref m_fileGpsLatitude, value); }
    }

    private string m_fileGpsLongitude;
    public string FileGpsLongitude
    {
      get { return m_fileGpsLongitude; }
      set { SetValue(ref m_fileGpsLongitude, value); }
    }

    private DateTime m_createTime;
    public DateTime CreateTime
    {
      get { return m_createTime; }
      set { SetValue(ref m_createTime, value); }
    }

    private DateTime m_writeTime;
    public DateTime WriteTime
    {
      get { return m_writeTime; }
      set { SetValue(ref m_writeTime, value); }
    }

    private DateTime m_accessTime;
    public DateTime AccessTime
    {
      get { return m_accessTime; }
      set { SetValue(ref m_accessTime, value); }
    }

    private bool m_isSelected;
    public bool IsSelected
    {
      get { return m_isSelected; }
      set { SetValue(ref m_isSelected, value); }
    }

    private bool m_isSingleSelect;
    public bool IsSingleSelect
    {
      get { return m_isSingleSelect; }
      set { SetValue(ref m_isSingleSelect, value); }
    }

    private bool m_autoColorSingle;
    public bool AutoColorSingle
    {
      get { return m_autoColorSingle; }
      set { SetValue(ref m_autoColorSingle, value); }
    }

    private bool m_exifLoaded;
    public bool ExifLoaded
    {
      get { return m_exifLoaded; }
      set { SetValue(ref m_exifLoaded, value); }
    }

    private int m_singleEnhanceValue;
    public int SingleEnhanceValue
    {
      get { return m_singleEnhanceValue; }
      set { SetValue(ref m_singleEnhanceValue, value); }
    }

    /// <summary>
    /// Stored as given, with no range or step enforced, so 450 and 90 are different values and each
    /// raises PropertyChanged.
    /// </summary>
    private int m_angle;
    public int Angle
    {
      get { return m_angle; }
      set { SetValue(ref m_angle, value); }
    }

    private int m_nWidth;
    public int nWidth
    {
      get { return m_nWidth; }
      set { SetValue(ref m_nWidth, value); }
    }

    private int m_nHeight;
    public int nHeight
    {
      get { return m_nHeight; }
      set { SetValue(ref m_nHeight, value); }
    }

    /// <summary>
    /// CallerMemberName fills propertyName with the calling property's name, for example "Angle"
    /// from the Angle setter.
    /// </summary>
    private void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      // Strings compare by content and DateTime by ticks, so setting "a.jpg" twice raises the
      // event once; null to null also counts as equal.
      if (EqualityComparer<T>.Default.Equals(field, value))
        return;

      // The field is written before the event, so handlers that read the property already see the
      // new value.
      field = value;
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
  #endregion
}
