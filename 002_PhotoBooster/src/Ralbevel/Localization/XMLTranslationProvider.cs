/*
 * Supplies translations from XML language files and builds the list of languages found. The
 * constructor creates an XmlResourceManager backed by XmlResourceSet, then scans for languages;
 * Translate passes keys to that manager. Languages come from a translation folder beside the
 * application when it exists, otherwise from XML entries in the entry assembly's embedded
 * .g.resources; in design mode only en-US is listed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using System.Xml;
using System.Linq;
using System.ComponentModel;
using System.Windows;

using Ralbevel.Exceptions;
namespace Ralbevel.Localization
{
  /// <summary>
  /// TranslationProvider which operates on xml files.
  /// </summary>
  public class XMLTranslationProvider : ITranslationProvider
  {
    /// <summary>
    /// Static, so every instance shares this lock while its language list is rebuilt.
    /// </summary>
    static object m_lock = new Object();

    readonly XmlResourceManager _resourceManager;

    List<CultureInfo> languages = new List<CultureInfo>();

    /// <summary>
    /// Constructor 
    /// </summary>
    public XMLTranslationProvider(string baseName, Assembly assembly)
    {
      _resourceManager = new XmlResourceManager(baseName, assembly, typeof(XmlResourceSet));
     
      // must be initialized after the _resourceManager
      FillLanguages();
    }


    /// <summary> 
    /// Fills the list of supported languages. Defines which language files exist
    /// in the global resource folder.
    /// </summary>
    private void FillLanguages()
    {
      lock (m_lock)
      {
        languages.Clear();

        if((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
        {
          languages.Add(new CultureInfo("en-US"));
        }
        else
        {
          DirectoryInfo diTranslationDir = new DirectoryInfo(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "translation"));
          if(!diTranslationDir.Exists)
          {
            Assembly thisExe = Assembly.GetEntryAssembly();
            String sResourceName = thisExe.GetName().Name + ".g.resources";
            Stream stream = thisExe.GetManifestResourceStream(sResourceName);

            using(System.Resources.ResourceReader r = new System.Resources.ResourceReader(stream))
              foreach(System.Collections.DictionaryEntry d in r)
              {
                String sKey = (String)d.Key;
                // Only resource keys ending in .xml are treated as translation files.
                if(Regex.IsMatch(sKey, @"\.xml$"))
                {
                  String sLanguage;
                  Uri resourceUri = new Uri("pack://application:,,,/" + sKey);
                  Stream inputStream = Application.GetResourceStream(resourceUri).Stream;

                  XmlDocument doc = new XmlDocument();
                  // No resolver is set, so external references in the document are not fetched.
                  doc.XmlResolver = null;
                  using(inputStream) doc.Load(inputStream);

                  sLanguage = doc.DocumentElement.Attributes["Language"].Value;

                  // Takes the five characters after the last underscore, e.g. a key ending in
                  // "_de-de.xml" yields "de-de"; Substring throws if fewer than five characters
                  // follow the underscore.
                  String sTranslationLanguage = sKey.Substring(sKey.LastIndexOf("_") + 1, 5);
                  // A file is kept only if its Language attribute exactly names a known culture
                  // and matches the name suffix ignoring case.
                  if(!CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => c.Name.Equals(sLanguage)))
                  {
                    continue;
                  }

                  if(String.Compare(sTranslationLanguage, sLanguage, true) != 0)
                  {
                    continue;
                  }

                  languages.Add(new CultureInfo(sLanguage));
                }
              }
            // The embedded scan ends here; the folder scan below runs only when the folder exists.
            return;
          }
          // Looks for files named after the executing assembly plus an underscore and a
          // culture-like suffix, such as Name_en-US.xml.
          FileInfo[] array = diTranslationDir.GetFiles(Assembly.GetExecutingAssembly().GetName().Name + "_??-??.xml");
          if(array.Length == 0)
          {
            // An existing folder with no matching files is treated as a missing component rather
            // than an empty list.
            throw new MissingComponentException("Missing Translation XML", ActionType.OfferRepairAndOrUpdateFromBugreport);
          }
          foreach(FileInfo fileInfo in array)
          {
            String sLanguage;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileInfo.FullName);

            sLanguage = doc.DocumentElement.Attributes["Language"].Value;

            String sTranslationLanguage = fileInfo.Name.Substring(fileInfo.Name.LastIndexOf("_") + 1, 5);
            if(!CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => c.Name.Equals(sLanguage)))
            {
              continue;
            }

            if(String.Compare(sTranslationLanguage, sLanguage, true) != 0)
            {
              continue;
            }

            languages.Add(new CultureInfo(sLanguage));
          }
        }
      }
    }

    /// <summary>
    /// translate the key
    /// </summary>
    public object Translate(string key)
    {
      return _resourceManager.GetString(key);
    }

    /// <summary>
    /// Gets the list of supported languages.
    /// </summary>
    public IList<CultureInfo> Languages
    {
      get { return languages; }
    }
  }
}
