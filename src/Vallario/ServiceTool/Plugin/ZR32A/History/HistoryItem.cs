/*
 * Keeps one unit's recorded actions and stores them as a text file with one line per action, named
 * from the plug-in name, VIN and HSN. Actions are read from the file on first access and then
 * cached. Save writes every cached action back. CopyHistoryItemData merges another item's actions
 * and drops the old file when the VIN changes. Every file read and write goes through Retry, which
 * repeats a failing IO operation.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Recording;

    /// <summary>
    /// The history of one unit (plug-in, VIN, HSN): a file with one line per recorded action,
    /// read when its actions are first asked for.
    /// </summary>
    public class HistoryItem
    {
        public static readonly string CsvSeparator = StringDecoder.DecodeBase64Unicode("LAA=");
        public static readonly string CsvEscape = StringDecoder.DecodeBase64Unicode("XAA=");

        /// <summary>
        /// With 3 attempts and 200 ms pauses, a file that stays locked fails after about 400 ms of
        /// waiting.
        /// </summary>
        private const int Attempts = 3;
        private const int MillisecondsBetweenAttempts = 200;

        private readonly EcuDevice device;
        private readonly string folder;
        private List<ActionItem> actions;

        /// <summary>
        /// No folder is given, so Actions starts as an empty list instead of reading a file.
        /// </summary>
        public HistoryItem(string pluginName, EcuDevice device)
            : this(pluginName, string.Empty, string.Empty, null, device)
        {
        }

        private HistoryItem(string pluginName, string vin, string hsn, string folder, EcuDevice device)
        {
            PluginName = pluginName;
            VIN = vin;
            HSN = hsn;
            this.folder = folder;
            this.device = device;
        }

        public string PluginName { get; private set; }

        public string VIN { get; set; }

        public string HSN { get; set; }

        public List<ActionItem> Actions
        {
            get
            {
                if (actions == null)
                {
                    actions = LoadActions();
                }

                return actions;
            }
        }

        private string HistoryFileName
        {
            // The VIN is trimmed of leading whitespace only, so the name changes whenever VIN
            // changes and an item with a new VIN no longer finds its old file.
            get { return string.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0ALQBIAGkAcwB0AG8AcgB5AC4AewAxAH0ALgB7ADIAfQAuAGMAcwB2AA=="), PluginName, VIN.TrimStart(), HSN); }
        }

        public static HistoryItem Load(string fileName, EcuDevice device)
        {
            string pluginName, vin, hsn;
            HistoryManager.ParseFileName(fileName, out pluginName, out vin, out hsn);
            return new HistoryItem(pluginName, vin, hsn, Path.GetDirectoryName(fileName), device);
        }

        public void Save(string historyFolder)
        {
            // Reading Actions here loads the file first if it has not been read yet, so saving
            // does not drop stored actions.
            List<ActionItem> toSave = Actions;
            Retry(() => File.WriteAllLines(Path.Combine(historyFolder, HistoryFileName), toSave.ConvertAll(action => action.Save())));
        }

        /// <summary>Takes over the actions of a new item of the same unit, and its VIN (renaming the file).</summary>
        public void CopyHistoryItemData(HistoryItem item, string historyFolder)
        {
            // Actions is loaded before VIN changes, because afterwards HistoryFileName points to
            // the new name and the old file is deleted; the merged list reaches disk only through
            // a later Save.
            List<ActionItem> own = Actions;
            if (VIN != item.VIN)
            {
                File.Delete(Path.Combine(historyFolder, HistoryFileName));
                VIN = item.VIN;
            }

            own.AddRange(item.Actions);
        }

        private List<ActionItem> LoadActions()
        {
            List<ActionItem> loaded = new List<ActionItem>();
            string file = folder == null ? null : Path.Combine(folder, HistoryFileName);
            if (file != null && File.Exists(file))
            {
                Retry(() =>
                {
                    // Clearing at the start of each attempt keeps lines from a failed partial read
                    // from being added twice.
                    loaded.Clear();
                    foreach (string line in File.ReadAllLines(file))
                    {
                        loaded.Add(ActionItem.Load(line, device));
                    }
                });
            }

            return loaded;
        }

        /// <summary>
        /// Only IOException is retried; any other exception leaves at once. The third failure is
        /// rethrown unchanged.
        /// </summary>
        private static void Retry(System.Action work)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    work();
                    return;
                }
                catch (IOException)
                {
                    if (attempt == Attempts)
                    {
                        throw;
                    }

                    Thread.Sleep(MillisecondsBetweenAttempts);
                }
            }
        }
    }
}
