/*
 * Keeps one history file per plugin, VIN and HSN, with one ActionItem per line, in the item's
 * history folder. Load builds an item from an existing path without reading it, and Actions reads
 * the file on first access and caches the list. Reading and saving each retry after failures.
 * CopyHistoryItemData merges another item's actions and, on a VIN change, deletes the file under
 * the old name, leaving the caller to Save under the new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Vallario.ServiceTool.Plugin.DMUX3.History
{
    public partial class HistoryItem
    {
        /// <summary>
        /// loadActions and Save share this retry budget. Three failures, each followed by a 200 ms
        /// sleep, take about 600 ms before the last exception is rethrown.
        /// </summary>
        private const int MAX_ATTEMPTS = 3;
        private const int SLEEP_TIME_IN_ATTEMPT = 200;

        public static readonly string CsvSeparator = StringDecoder.DecodeBase64Unicode("LAA=");
        public static readonly string CsvEscape = StringDecoder.DecodeBase64Unicode("XAA=");

        private List<ActionItem> m_Actions;
        private string m_historyFolder;
        private DMUX3 m_theDMUX3;

        public HistoryItem(string pluginName, DMUX3 theDMUX3) : this(pluginName, string.Empty, string.Empty, string.Empty, theDMUX3) { }

        public HistoryItem(string pluginName, string vin, string hsn, string historyFolder, DMUX3 theDMUX3)
        {
            PluginName = pluginName;
            VIN = vin;
            HSN = hsn;
            m_historyFolder = historyFolder;
            m_theDMUX3 = theDMUX3;
        }

        public string PluginName { get; private set; }
        public string VIN { get; set; }
        public string HSN { get; set; }
        /// <summary>
        /// The list is loaded once and then cached, so later changes to the file are not seen. A
        /// missing file gives an empty list that Save can then fill.
        /// </summary>
        public List<ActionItem> Actions
        {
            get
            {
                if (m_Actions == null)
                {
                    m_Actions = loadActions();
                }
                return m_Actions;
            }
        }
        public DateTime LastModifiedTime
        {
            get
            {
                if (fileName == string.Empty)
                {
                    return DateTime.MinValue;
                }
                return File.GetLastWriteTimeUtc(Path.Combine(historyFolder, fileName));
            }
        }

				/// <summary>
				/// The name depends on VIN and HSN, so changing VIN moves the item to a different
				/// file. Leading whitespace of VIN is trimmed and does not reach the name.
				/// </summary>
				private string fileName =>
						string.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0ALQBIAGkAcwB0AG8AcgB5AC4AewAxAH0ALgB7ADIAfQAuAGMAcwB2AA=="), PluginName, VIN.TrimStart(), HSN);

				private string historyFolder
				{
						get => this.m_historyFolder;
						set => this.m_historyFolder = value;
				}

				private DMUX3 theDMUX3
				{
						get => this.m_theDMUX3;
						set => this.m_theDMUX3 = value;
				}


				private List<ActionItem> loadActions()
				{
						List<ActionItem> actions =
								new List<ActionItem>();
						string path =
								Path.Combine(historyFolder, fileName);
						if (File.Exists(path))
						{
								bool loaded = false;
								Exception ex = new Exception("");
								for (int index = 0; index < HistoryItem.MAX_ATTEMPTS; ++index)
								{
										try
										{
												// Clearing at the start of each attempt drops rows
												// read before a failure, so a retry does not add
												// them twice.
												actions.Clear();
												using (StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open,
														FileAccess.Read)))
												{
														string csvRow;
														while ((csvRow = streamReader.ReadLine()) != null)
																actions.Add(ActionItem.Load(csvRow, theDMUX3));
												}
												loaded = true;
										}
										catch (Exception attemptError)
										{
												ex = attemptError;
												Thread.Sleep(SLEEP_TIME_IN_ATTEMPT);
												continue;
										}

										break;
								}

								if (!loaded)
										throw ex;
						}

						return actions;
				}

				public static HistoryItem Load(string filename, DMUX3 theDMUX3)
				{
						string pluginName;
						string vin;
						string hsn;
						HistoryRecords.HistoryStore.ParseFileName(filename, out pluginName, out vin,
								out hsn);
						return new HistoryItem(pluginName, vin, hsn, Path.GetDirectoryName(filename),
								theDMUX3);
				}

				public void Save(string historyFolder)
				{
						// Reading Actions first pulls any entries not yet loaded from the item's
						// own folder, so the overwrite below keeps them.
						List<ActionItem> actions = Actions;
						bool saved = false;
						Exception ex = new Exception("");
						for (int index = 0; index < HistoryItem.MAX_ATTEMPTS; ++index)
						{
								try
								{
										// The writer creates or truncates the file, so afterwards
										// it holds exactly the current list, one line per
										// ActionItem.Save result.
										using (StreamWriter streamWriter =
												new StreamWriter(Path.Combine(historyFolder, fileName)))
										{
												using (List<ActionItem>.Enumerator enumerator = actions.GetEnumerator())
												{
														while (enumerator.MoveNext())
																streamWriter.WriteLine(enumerator.Current.Save());
												}
										}

										saved = true;
								}
								catch (Exception attemptError)
								{
										ex = attemptError;
										Thread.Sleep(SLEEP_TIME_IN_ATTEMPT);
										continue;
								}

								break;
						}

						if (!saved)
								throw ex;
				}

				public void CopyHistoryItemData(HistoryItem item, string historyFolder)
				{
						// Actions are loaded before VIN changes. Loading them afterwards would
						// read the file under the new name instead of the old one.
						List<ActionItem> actions = Actions;
						if (VIN != item.VIN)
						{
								string oldFileName = fileName;
								VIN = item.VIN;
								File.Delete(Path.Combine(historyFolder, oldFileName));
						}

						actions.AddRange(item.Actions);
				}
		}
}
