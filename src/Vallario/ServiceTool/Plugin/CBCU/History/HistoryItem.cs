/*
 * Holds the recorded actions of one vehicle for one plug-in and ties them to a history file whose
 * name is built from the plug-in name, VIN and HSN. Load rebuilds an item from such a file path.
 * The Actions list is read from the file in Folder on first access and then cached, and Save
 * writes that cached list, one line per action, into a given folder. CopyHistoryItemData merges
 * another item's actions into this one and may delete the old file, so Save must follow to write
 * the merged list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vallario.ServiceTool.Plugin.CBCU.History;
using System.Threading;

namespace Vallario.ServiceTool.Plugin.CBCU.History
{
    public partial class HistoryItem
    {
        /// <summary>
        /// Reading and writing both make this many attempts and sleep the interval below after each
        /// failure, including the last one, so a file that stays locked costs about 600 ms before
        /// the last exception is rethrown.
        /// </summary>
        private const int RetryTimesForSavingActionItem = 3;
        private const int RetryIntervalForSavingActionItem = 200;	// ms

        public static readonly string CsvSeparator = StringDecoder.DecodeBase64Unicode("LAA=");
        public static readonly string CsvEscape = StringDecoder.DecodeBase64Unicode("XAA=");

        public string PluginName
        {
            get { return pluginName; }
           private set { pluginName = value; }
        }

        public string VIN
        {
            get { return vin; }
           set { vin = value; }
        }

        public string HSN
        {
            get { return hsn; }
           set { hsn = value; }
        }

        public List<ActionItem> Actions
        {
            get
            {
               // The file is read only once; later changes to it on disk are not seen, and Save
               // and CopyHistoryItemData work on this same list instance.
               if (cachedActions == null)
               {
                  cachedActions = LoadActions();
               }
               return cachedActions;
            }
        }

        private List<ActionItem> cachedActions;

        public DateTime LastModifiedTime 
        { 
            get 
            {
                // Looks in Folder, not in the folder last passed to Save; for a missing file
                // File.GetLastWriteTimeUtc returns its fixed placeholder date rather than
                // throwing.
                return FileName == string.Empty ? DateTime.MinValue : File.GetLastWriteTimeUtc(Path.Combine(Folder, FileName));
            } 
        }

        private string FileName
        {
            get
            {
                // The name depends on the current VIN and HSN, so changing either one points every
                // later load, save and timestamp at a different file; an empty trim array trims
                // white space, a null VIN becomes empty and a null HSN is replaced by a fixed
                // decoded text.
                return string.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0ALQBIAGkAcwB0AG8AcgB5AC4AewAxAH0ALgB7ADIAfQAuAGMAcwB2AA=="),
                    PluginName.Replace(StringDecoder.DecodeBase64Unicode("LwA="), StringDecoder.DecodeBase64Unicode("XwA=")),
                    VIN != null ? VIN.TrimStart(new char[0]) : string.Empty,
                    HSN ?? StringDecoder.DecodeBase64Unicode("TgBPACAASABTAE4A"));
            }
        }

        private string pluginName;
        private string folder;
        private CBCU theCbcu;
        private string vin;
        private string hsn;
        private string Folder
        {
            get { return folder; }
            set { folder = value; }
        }
        private CBCU TheCbcu
        {
            get { return theCbcu; }
            set { theCbcu = value; }
        }

        public HistoryItem(string pluginName, CBCU theCBCU)
            : this(pluginName, string.Empty, string.Empty, string.Empty, theCBCU)
        {
        }

        /// <summary>
        /// folder is where LoadActions and LastModifiedTime look for the file; the short
        /// constructor passes empty strings, so there the file name alone is used, relative to the
        /// current directory.
        /// </summary>
        public HistoryItem(string pluginName, string vin, string hsn, string folder, CBCU theCBCU)
        {
            PluginName = pluginName;
            VIN = vin;
            HSN = hsn;
            Folder = folder;
            TheCbcu = theCBCU;
        }

        private List<ActionItem> LoadActions()
        {
            List<ActionItem> actions = new List<ActionItem>();
            String path = Path.Combine(Folder, FileName);
            if (File.Exists(path))
            {
                // There may have a sharing violation, if the file is opened for write by DownloadPlugin using FolderBrowserDialog.
                // In that case, try for several times.
                bool opened = false;
                // Each failure replaces this, so the rethrow below reports the error of the last
                // attempt.
                Exception lastException = new Exception(string.Empty);

                for (int i = 0; i < RetryTimesForSavingActionItem; ++i)
                {
                    try
                    {
                        using (StreamReader r = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
                        {
                            string line = null;

                            while ((line = r.ReadLine()) != null)
                            {
                                // A line that makes ActionItem.Load throw sends this attempt into
                                // the retry path, just as a locked file does.
                                actions.Add(ActionItem.Load(line, TheCbcu));
                            }
                        }

                        opened = true;
                    }
                    catch (Exception ex)
                    {
                        lastException = ex;
                        Thread.Sleep(RetryIntervalForSavingActionItem);
                        continue;
                    }

                    // Reached only after a full successful read; a failure skips it through
                    // continue.
                    break;
                }

                if (!opened)
                {
                    throw lastException;
                }
            }
            return actions;
        }

        public static HistoryItem Load(String filename, CBCU theCBCU)
        {
            String pluginName;
            String vin;
            String hsn;

            // The name is split back into its parts and the file's directory becomes Folder, so
            // FileName rebuilt from those parts must match the original name for Actions to find
            // the file.
            CBCUHistoryRecording.HistoryManager.ParseHistoryFileName(filename, out pluginName, out vin, out hsn);
            string vinFileDirectory = Path.GetDirectoryName(filename);
            return new HistoryItem(pluginName, vin, hsn, vinFileDirectory, theCBCU);
        }

        public void Save(string historyFolder)
        {
            List<ActionItem> actions;
            bool actionWritten;
            Exception lastException;
            int remainTimeToRetry;

            // There may have a sharing violation, if the file is opened for write by DownloadPlugin using FolderBrowserDialog.
            // In that case, try for several times.

            actions = Actions;

            actionWritten = false;
            lastException = new Exception(string.Empty);

            // Counts down from three; the StreamWriter overwrites any existing file, so each retry
            // rewrites the whole list rather than appending to it.
            for (remainTimeToRetry = RetryTimesForSavingActionItem; remainTimeToRetry > 0; --remainTimeToRetry)
            {
                try
                {
                    using (StreamWriter w = new StreamWriter(Path.Combine(historyFolder, FileName)))
                    {
                        foreach (ActionItem action in actions)
                        {
                            w.WriteLine(action.Save());
                        }
                    }

                    actionWritten = true;
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    Thread.Sleep(RetryIntervalForSavingActionItem);
                    continue;
                }

                break;
            }

            if (!actionWritten)
            {
                throw lastException;
            }
        }

        public void CopyHistoryItemData(HistoryItem item, string historyFolder)
        {
            // Load the own actions before the file may be deleted.
            List<ActionItem> actions = Actions;

            // Example: this item has VIN A and item has VIN B. The name for A is kept, VIN becomes
            // B and the A file is deleted from historyFolder, so the merged list exists only in
            // memory until Save writes the B file.
            if (VIN != item.VIN)
            {
                string fileName = FileName;

                VIN = item.VIN;

                File.Delete(Path.Combine(historyFolder, fileName));
            }

            // Appends without checking for duplicates, and reads item's actions from its own file
            // if they are not cached yet.
            Actions.AddRange(item.Actions);
        }
    }
}
