/*
 * Holds an XML-serializable snapshot of an IOSignal: its metadata, its graph and dashboard display
 * flags, and its samples. The copying constructor takes these from a live signal, and the
 * XmlSerializer attributes fix the element names used when the snapshot is written or read back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
   public class IOSignalData
   {
      #region Initializers -----------------------------------------------------

      /// <summary>
      /// XmlSerializer needs a public parameterless constructor to create the object when reading
      /// it back; here the metadata and samples stay null and both flags false.
      /// </summary>
      public IOSignalData()
      {
      }

      public IOSignalData(IOSignal signal)
      {
         SignalMeta = signal.SignalMeta;
         IsInGraph = signal.IsInGraph;
         IsInDashboard = signal.IsInDashboard;
         // ToArray copies the signal's samples into a new array, so the snapshot's array is not
         // the signal's own collection; a null Samples throws.
         Samples = signal.Samples.ToArray();
      }

      #endregion Initializers --------------------------------------------------

      #region Properties -------------------------------------------------------

      ///<summary>Metadata of the signal</summary>
      [XmlElement(ElementName = "SignalMeta", IsNullable = true)]
      public IOSignalMeta SignalMeta { get; set; }

      ///<summary>Flag whether the signal is displayed in graph</summary>
      [XmlElement(ElementName = "InGraph", IsNullable = false)]
      public bool IsInGraph { get; set; }
      ///<summary>Flag whether the signal is displayed in Dashboard</summary>
      [XmlElement(ElementName = "InDashboard", IsNullable = false)]
      public bool IsInDashboard { get; set; }

      ///<summary>List of (stored) signal samples</summary>
      [XmlArray(ElementName = "Samples", IsNullable = true)]
      [XmlArrayItem(ElementName = "S")]
      public IOSignalSample[] Samples { get; set; }
      #endregion Properties ----------------------------------------------------

      #region Methods ----------------------------------------------------------

      #endregion Methods -------------------------------------------------------

      #region Protected/Private Methods ----------------------------------------

      #endregion Protected/Private Methods -------------------------------------
   }
}
