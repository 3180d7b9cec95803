/*
 * Reads and writes objects as XML files with XmlSerializer. Loading returns null, and saving
 * returns false, for the argument, I/O, security and serialization errors it catches, so callers
 * check the result instead of handling those exceptions.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall
{
  public static class XmlHandlerClass
  {
    public static object LoadClassFromXml(string fileName, Type typeToLoad)
    {
      object retour = null;
      try
      {
        // FileMode.Open needs an existing file; a missing file raises an IOException, which ends
        // as a null result.
        using (FileStream fStream = new FileStream(fileName, FileMode.Open))
        {
          var xtr = XmlReader.Create(fStream);
          XmlSerializer ser = new XmlSerializer(typeToLoad);
          retour = ser.Deserialize(xtr);
        }
      }
      catch (ArgumentException)
      {
        retour = null;
      }
      catch (NotSupportedException)
      {
        retour = null;
      }
      catch (System.Security.SecurityException)
      {
        retour = null;
      }
      catch (IOException)
      {
        retour = null;
      }
      catch (InvalidOperationException)
      {
        // For malformed XML or a type mismatch this returns null as well.
        retour = null;
      }
      return retour;
    }

    public static bool SaveClassToXml(string fileName, object value)
    {
      if (value == null)
      {
        return false;
      }
      try
      {
        // CreateNew will not overwrite: if the file already exists, an IOException is thrown and
        // the method returns false.
        using (FileStream fStream = new FileStream(fileName, FileMode.CreateNew))
        {
          var xtw = new XmlWriterSettings();
          xtw.Indent = true;
          XmlSerializer ser = new XmlSerializer(value.GetType());
          XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
          // Mapping an empty prefix to an empty namespace keeps the serializer from adding its
          // default xsi and xsd declarations to the root element.
          ns.Add("", "");
          var xww = XmlWriter.Create(fStream, xtw);
          ser.Serialize(xww, value, ns);
        }
      }
      catch (ArgumentException)
      {
        return false;
      }
      catch (NotSupportedException)
      {
        return false;
      }
      catch (System.Security.SecurityException)
      {
        return false;
      }
      catch (IOException)
      {
        return false;
      }
      catch (InvalidOperationException)
      {
        return false;
      }
      return true;
    }
  }
}
