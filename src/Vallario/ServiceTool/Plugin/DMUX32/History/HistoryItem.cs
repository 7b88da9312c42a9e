using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Vallario.ServiceTool.Plugin.DMUX32.History;

namespace Vallario.ServiceTool.Plugin.DMUX32.History {
	public partial class HistoryItem {
		// Members
		private List<ActionItem> actions;
		private string folder;
		private DMUX32 plugin;
		private string pluginName;
		private string vin;
		private string hsn;

		// Constants
		private const int nrSaveAttempts = 3;
		private const int nrMillisecondsBetweenSaveAttempts = 200;

		// Static members
		public static readonly string CsvSeparator = StringDecoder.DecodeBase64Unicode("LAA=");
		public static readonly string CsvEscape = StringDecoder.DecodeBase64Unicode("XAA=");

		// Constructors
		/// <summary>
		/// Initializes a new instance of the HistoryItem class, with the specified pluginName.
		/// </summary>
		/// <param name="pluginName">Name of the plugin that is being monitored.</param>
		public HistoryItem(string pluginName, DMUX32 plugin)
			: this(pluginName, string.Empty, string.Empty, string.Empty, plugin) { }

		/// <summary>
		/// The history of one unit: its file in folder is named by pluginName, vin and hsn.
		/// </summary>
		public HistoryItem(string pluginName, string vin, string hsn, string folder, DMUX32 plugin) {
			PluginName = pluginName;
			VIN = vin;
			HSN = hsn;
			Folder = folder;
			Plugin = plugin;
		}
		//-------------------------------------------------------------------------------

		// Private "Properties"
		private string HistoryFileName {
			get {
				return string.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0ALQBIAGkAcwB0AG8AcgB5AC4AewAxAH0ALgB7ADIAfQAuAGMAcwB2AA=="), PluginName, VIN.TrimStart(), HSN);
			}
		}

		private string Folder {
			get { return folder; }
			set { folder = value; }
		}

		private DMUX32 Plugin {
			get { return plugin; }
			set { plugin = value; }
		}
		//-------------------------------------------------------------------------------

		// Public "Properties"
		public string PluginName {
			get { return pluginName; }
			private set { pluginName = value; }
		}

		public string VIN {
			get { return vin; }
			set { vin = value; }
		}

		public string HSN {
			get { return hsn; }
			set { hsn = value; }
		}

		public List<ActionItem> Actions {
			get {
				// Delayed creation of actions, only load actions when accessed
				if (actions == null) {
					actions = LoadActions();
				}
				return actions;
			}
		}

		/// <summary>
		/// Returns the UTC time when this history item was last modified. If the Actions list has
		/// been changed, this does not matter because the Actions list will only be stored
		/// if needed (this means that this item will then not be stored, either!)
		/// </summary>
		public DateTime LastModifiedTime {
			get {
				if (HistoryFileName == string.Empty) {
					return DateTime.MinValue;
				}
				return File.GetLastWriteTimeUtc(Path.Combine(Folder, HistoryFileName));
			}
		}
		//-------------------------------------------------------------------------------

		// Private methods
		private List<ActionItem> LoadActions() {
			List<ActionItem> loadedActions = new List<ActionItem>();
			string fullFileName = Path.Combine(Folder, HistoryFileName);
			if (File.Exists(fullFileName)) {
				// Read from file
				bool loaded = false;
				Exception exception = new Exception();
				for (int attempt = 0; attempt < nrSaveAttempts; attempt++) {
					// Try to read the file
					try {
						using (StreamReader reader = new StreamReader(new FileStream(fullFileName, FileMode.Open, FileAccess.Read))) {
							string line = null;
							while ((line = reader.ReadLine()) != null) {
								loadedActions.Add(ActionItem.Load(line, Plugin));
							}
						}
						loaded = true;
					} catch (Exception ex) {
						exception = ex;
						loadedActions.Clear();
						Thread.Sleep(nrMillisecondsBetweenSaveAttempts);
						continue;
					}
					break;
				}
				if (!loaded) {
					throw exception;
				}
			}
			return loadedActions;
		}
		//-------------------------------------------------------------------------------

		// Public methods
		public static HistoryItem Load(string filename, DMUX32 plugin) {
			string pluginName = null;
			string vin = null;
			string hsn = null;

			Recording.HistoryManager.ParseFileName(filename, out pluginName, out vin, out hsn);
			HistoryItem item = new HistoryItem(pluginName, vin, hsn, Path.GetDirectoryName(filename), plugin);
			return item;
		}

		public void Save(string historyFolder) {
			// Get actions
			List<ActionItem> localActions = Actions;

			// Write to file
			bool saved = false;
			int nrRetries = 0;
			Exception exception = new Exception();
			while (nrRetries < nrSaveAttempts) {
				// Try to write to the file
				try {
					using (StreamWriter writer = new StreamWriter(Path.Combine(historyFolder, HistoryFileName))) {
						foreach (ActionItem action in localActions) {
							writer.WriteLine(action.Save());
						}
					}
					saved = true;
					break;
				} catch (Exception ex) {
					exception = ex;
					Thread.Sleep(nrMillisecondsBetweenSaveAttempts);
					nrRetries++;
				}
			}
			if (!saved) {
				throw exception;
			}
		}

		// Copy all data from given item to this item. This is usefull if a new HistoryItem needs
		// to be created, but an old one must be updated instead of being overwritten by a new one.
		public void CopyHistoryItemData(HistoryItem item, string historyFolder) {
			List<ActionItem> localActions = Actions;

			// Overwrite VIN, but first check if they are not the same!
			if (VIN != item.VIN) {
				string oldFileName = HistoryFileName;
				VIN = item.VIN;

				File.Delete(Path.Combine(historyFolder, oldFileName));
			}

			// Concatenate list with actions
			Actions.AddRange(item.Actions);
		}
		//-------------------------------------------------------------------------------
	}
}
