/*
 * Reads and writes two XML formats: a list of device names under a Devices root, and custom
 * pollers under a CustomPollers root. Each poller element is filled and read by the poller's own
 * Serialize and Deserialize. Every method works inside a try block and logs any exception through
 * CurrentConfig.Log.Debug. Failure shows up as a false result or as an empty or partial
 * collection, not as a thrown exception. Loaders key pollers by UniqueName, and the single-poller
 * and stream exports drop a Threshold child before saving.
 */
namespace NetDevMonitor
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Xml;

  public class ImportExport
  {
    /// <summary>
    /// Writes each string, in list order, as the DeviceName attribute of its own Device element.
    /// The method returns true only after Save completes, so a null list or an unwritable path
    /// gives false.
    /// </summary>
    public static bool SaveDeviceMru(List<string> mru, string filename)
    {
      bool ret = false;

      try
      {
        XmlDocument mruDoc = new XmlDocument();

        XmlElement mruElm = mruDoc.CreateElement("Devices");
        mruDoc.AppendChild(mruElm);

        foreach (string s in mru)
        {
          XmlElement mruItem = mruDoc.CreateElement("Device");
          mruItem.SetAttribute("DeviceName", s);
          mruElm.AppendChild(mruItem);
        }

        mruDoc.Save(filename);
        ret = true;
      }
      catch(Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
      }
      return ret;
    }


    public static List<string> LoadDeviceMru(string filename)
    {
      List<string> retList = new List<string>();

      try
      {
        XmlDocument document = new XmlDocument();
        // Setting XmlResolver to null stops Load from resolving external resources that the file
        // refers to.
        document.XmlResolver = null;

        // A missing file counts as an empty list and is not logged, because this check runs before
        // Load could throw.
        if (!File.Exists(filename))
          return retList;

        document.Load(filename);

        XmlNodeList mruList = document.SelectNodes("./Devices/Device");
        foreach (XmlNode node in mruList)
        {
          XmlElement mruItem = node as XmlElement;
          // Elements without the attribute are skipped. Names are trimmed, and one that trims to
          // empty, such as "  ", is dropped. Duplicate names are kept in file order.
          if (mruItem != null && mruItem.HasAttribute("DeviceName"))
          {
            string txt = mruItem.GetAttribute("DeviceName").Trim();
            if (txt.Length > 0)
              retList.Add(txt);
          }
        }

      }
      catch (Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
      }

      return retList;
    }


    /// <summary>
    /// Wraps the single poller in a CustomPollers root, which is the shape LoadNDPs and
    /// ImportNdpsFromStream read back.
    /// </summary>
    public static bool SaveSingleNDPToFile(CustomPoller ndp, string filename)
    {
      bool ret = false;

      try
      {
        XmlDocument document = new XmlDocument();

        XmlElement customPollersElement = document.CreateElement("CustomPollers");

        XmlElement pollerItem = document.CreateElement("CustomPoller");

        ndp.Serialize(pollerItem);

        customPollersElement.AppendChild(pollerItem);

        document.AppendChild(customPollersElement);

        // Remove the thresholds since users should not be exporting those.
        XmlNode child = pollerItem.SelectSingleNode("Threshold");
        // SelectSingleNode finds only the first direct Threshold child, so only that one is
        // removed.
        if (child != null)
          pollerItem.RemoveChild(child);

        document.Save(filename);

        ret = true;
      }
      catch(Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
      }

      return ret;
    }


    /// <summary>
    /// Only the dictionary's values are written, in enumeration order, and their Threshold elements
    /// are kept. The keys are not stored, because loading rebuilds them from UniqueName.
    /// </summary>
    public static bool SaveNDPs(Dictionary<string, CustomPoller> dict, string filename)
    {
      bool ret = false;

      try
      {
        XmlDocument document = new XmlDocument();

        XmlElement customPollersElement = document.CreateElement("CustomPollers");

        foreach (KeyValuePair<string, CustomPoller> kvp in dict)
        {
          XmlElement pollerItem = document.CreateElement("CustomPoller");

          kvp.Value.Serialize(pollerItem);

          customPollersElement.AppendChild(pollerItem);
        }

        document.AppendChild(customPollersElement);

        document.Save(filename);

        ret = true;
      }
      catch(Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
      }

      return ret;
    }

    public static Dictionary<string, CustomPoller> LoadNDPs(string filename)
    {
      Dictionary<string, CustomPoller> dict = new Dictionary<string, CustomPoller>();

      try
      {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;

        // Unlike LoadDeviceMru, there is no existence check: a missing file throws, is logged, and
        // the method returns an empty dictionary.
        document.Load(filename);

        XmlNodeList pollers = document.SelectNodes("./CustomPollers/CustomPoller");

        foreach (XmlNode node in pollers)
        {
          CustomPoller ndp = new CustomPoller();
          ndp.Deserialize(node as XmlElement);
          // Assigning through the indexer means a later poller with the same UniqueName replaces
          // an earlier one rather than throwing. If Deserialize throws partway through, the
          // pollers already added are still returned.
          dict[ndp.UniqueName] = ndp;
        }

      }
      catch(Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
      }
      return dict;
    }



    /// <summary>
    /// Import from an XML stream.
    /// </summary>
    /// <param name="data">Stream containing the serialized data.</param>
    /// <returns>A dictionary of CustomPollers keyed by their unique names.</returns>
    public static Dictionary<string, CustomPoller> ImportNdpsFromStream(Stream data)
    {
      Dictionary<string, CustomPoller> retDict = new Dictionary<string, CustomPoller>();

      try
      {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        doc.Load(data);

        foreach (object node in doc.SelectNodes("/CustomPollers/CustomPoller"))
        {
          XmlElement element = node as XmlElement;
          // Nodes that are not elements are skipped, so a poller is created and added only for
          // real CustomPoller elements.
          if (element != null)
          {
            CustomPoller ndp = new CustomPoller();
            ndp.Deserialize(element);
            // As in LoadNDPs, a duplicate UniqueName keeps the last one read.
            retDict[ndp.UniqueName] = ndp;
          }
        }
      }
      catch(Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
      }

      return retDict;
    }


    /// <summary>
    /// Export to an XML stream.
    /// </summary>
    public static bool ExportNdpsToStream(List<CustomPoller> list, Stream data)
    {
      try
      {
        XmlDocument doc = new XmlDocument();

        XmlElement docElement = doc.CreateElement("CustomPollers");

        doc.AppendChild(docElement);

        foreach (CustomPoller ndp in list)
        {
          XmlElement cdpElement = doc.CreateElement("CustomPoller");

          ndp.Serialize(cdpElement);

          // Remove the thresholds since users should not be exporting those.
          XmlNode child = cdpElement.SelectSingleNode("Threshold");
          if (child != null)
            cdpElement.RemoveChild(child);

          // DocumentElement is the CustomPollers root appended above, so every poller ends up as
          // its child.
          doc.DocumentElement.AppendChild(cdpElement);
        }

        doc.Save(data);
      }
      catch(Exception ex)
      {
        CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
        // Any failure, including a null list or an unwritable stream, returns false after logging.
        return false;
      }
      return true;
    }


    /// <summary>
    /// The class holds no state and every method is static, so an instance is not needed to call
    /// them.
    /// </summary>
    public ImportExport()
    {
    }
  }
}
