using System;
using System.Resources;
using System.Globalization;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Reflection;
using System.Windows.Resources;
using System.Windows;

using Ralbevel.Exceptions;

namespace Ralbevel.Localization
{
  /// <summary>
  /// A very simple Resouce Reader regarding the xml format fo the localization files.
  /// </summary>
  public sealed class XmlResourceReader : IResourceReader
  {
    Hashtable resources;
    CultureInfo culture;

    /// <summary>
    /// Constructor
    /// </summary>
    public XmlResourceReader(CultureInfo cultureInfo)
    {
      resources = new Hashtable();
      culture = cultureInfo;

      // Everything is loaded in the constructor. The file is never read again.
      ReadResources(cultureInfo);
    }

    /// <summary>
    /// return an enumerator over the resources
    /// </summary>
    public IDictionaryEnumerator GetEnumerator()
    {
      return resources.GetEnumerator();
    }

    /// <summary>
    /// enumerator implementation
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// closes the reader
    /// </summary>
    public void Close()
    {
      Dispose();
    }

    /// <summary>
    /// contents are free'd
    /// </summary>
    public void Dispose()
    {
      resources = null;
      culture = null;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// traverses the node tree and compiles a unique path for the given xml child node.
    /// </summary>
    string GetFullPath(XElement xElement)
    {
      if (xElement.Parent != null)
      {
        return GetFullPath(xElement.Parent) + "/" + xElement.Name.LocalName;
      }

      return "/" + xElement.Name.LocalName;
    }

    /// <summary>
    /// extracts all resources from the localization file
    /// </summary>
    void ReadResources(CultureInfo cultureInfo)
    {
      String sLanguage = cultureInfo.Name;

      // The file name is the executing assembly name plus the culture name, e.g. "App" and "de-DE"
      // give "App_de-DE.xml".
      String sXMLFile = Assembly.GetExecutingAssembly().GetName().Name + "_" + sLanguage + ".xml";

      String sResourceFile = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translation"), sXMLFile);
      if(TranslationManager.Instance.IsInDesignMode)
      {
        // In design mode the folder comes from TRANSLATIONDIR, with a fixed fallback. A missing
        // file there leaves the table empty instead of throwing.
        String sTranslationDir = Environment.GetEnvironmentVariable("TRANSLATIONDIR");
        if(String.IsNullOrEmpty(sTranslationDir))
        {
          sTranslationDir = "C:\\Translation";
        }

        sResourceFile = Path.Combine(sTranslationDir, sXMLFile);

        if(!File.Exists(sResourceFile))
        {
          return; // we ARE in design mode, but could not find the translation file
        }
      }


      XDocument xml = null;
      // A file on disk takes precedence. Otherwise the embedded copy is read under a lower-cased
      // name, e.g. "translation/app_de-de.xml".
      if(!File.Exists(sResourceFile))
      {
        Uri resourceUri = new Uri("pack://application:,,,/translation/" + sXMLFile.ToLower());

        StreamResourceInfo sri = Application.GetResourceStream(resourceUri);
        if(sri == null)
        {
          // Outside design mode, having neither a file nor an embedded resource is an error.
          throw new MissingComponentException(sResourceFile);
        }
        Stream stream = sri.Stream;

        if (stream != null)
        {
          using (StreamReader sr = new StreamReader(stream))
            if (sr != null)
            {
              String content = sr.ReadToEnd();
              xml = XDocument.Parse(content);
            }
        }
      }
      else
      {
        xml = XDocument.Load(sResourceFile);
      }

      if (xml == null)
      {
        return;
      }

      // create hashtable from xml
      String sKey;
      // Every descendant of the root becomes an entry keyed by its element name. Name.ToString()
      // includes a namespace as "{ns}name", so namespaced keys differ from plain ones.
      foreach (XElement key in xml.Root.Descendants())
      {
        if (key.HasAttributes)
        {
          // Every attribute maps to the same key, so only the first attribute's value is kept.
          // Elements without attributes store their text instead.
          foreach (XAttribute attribute in key.Attributes())
          {
            sKey = key.Name.ToString();
            // double entries are allowed - we take the first one
            if (!resources.ContainsKey(sKey))
            {
              resources.Add(sKey, attribute.Value);
            }
          }
        }
        else
        {
          sKey = key.Name.ToString();
          // double entries are allowed - we take the first one
          if (!resources.ContainsKey(sKey))
          {
            resources.Add(sKey, key.Value);
          }
        }
      }
    }
  }
}
