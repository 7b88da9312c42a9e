/*
 * Keeps a per-ECU history of service actions, stored as one file per item in a history folder. A
 * caller begins with StartAction, which opens a current item and action, may append rows with
 * AddActionRow, and finishes with RecordEcuInfo, which stamps the item with the ECU's VIN and
 * serial, merges it into a cached item that has the same plugin name and HSN or adds it as a new
 * one, saves it, and clears the current state. ClearCurrentItems drops an unfinished action
 * without saving. The cached list is reloaded from disk whenever the current item's HSN differs
 * from the HSN it was loaded for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ZR32AFacade;
using Vallario.ServiceTool.Plugin.CBCU.History;

namespace CBCUHistoryRecording
{
    internal class HistoryManager
    {
        /// <summary>
        /// Cache of items whose files carry historyItemsHsn; null until first requested.
        /// </summary>
        private List<HistoryItem> historyItems;
        private string historyItemsHsn;
        private string historyFolder;
        private HistoryItem currentItem;
        private ActionItem currentAction;
        private CBCU plugin;

        private string HistoryFolder
        {
            get { return historyFolder; }
            set { historyFolder = value; }
        }

        private HistoryItem CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        private ActionItem CurrentAction
        {
            get { return currentAction; }
            set { currentAction = value; }
        }

        private CBCU Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        public HistoryManager(string historyFolder, CBCU plugin)
        {
            HistoryFolder = historyFolder;
            Plugin = plugin;
        }

        /// <summary>
        /// The list is loaded for the current item's HSN and cached until an item of another HSN
        /// is recorded, so CurrentItem must be set.
        /// </summary>
        public List<HistoryItem> GetHistoryItems()
        {
            // In RecordEcuInfo this is reached after ApplyEcuInfo, so the HSN compared here is
            // already the ECU serial just read.
            if (historyItems == null || historyItemsHsn != CurrentItem.HSN)
            {
                historyItems = LoadHistoryItems();
                historyItemsHsn = CurrentItem.HSN;
            }
            return historyItems;
        }

        private List<HistoryItem> LoadHistoryItems()
        {
            List<HistoryItem> items = new List<HistoryItem>();
            if (Directory.Exists(HistoryFolder))
            {
                // Each file's HSN is taken from its name alone, so a file is loaded only when that
                // name segment equals the current HSN exactly.
                foreach (string file in Directory.GetFiles(HistoryFolder))
                {
                    string pluginName;
                    string vin;
                    string hsn;
                    ParseHistoryFileName(file, out pluginName, out vin, out hsn);
                    if (hsn == CurrentItem.HSN)
                    {
                        items.Add(HistoryItem.Load(file, Plugin));
                    }
                }
            }
            return items;
        }

        public static void ParseHistoryFileName(string fileName, out string pluginName, out string vin, out string hsn)
        {
            // Only the last three dot-separated segments are used, so for "x.Tool.VIN1.SN9.xml"
            // the extension is dropped and the result is pluginName "Tool", vin "VIN1", hsn "SN9".
            // Any earlier segments are ignored, and a name with fewer than three segments throws
            // IndexOutOfRangeException.
            string[] parts = (string[])SplitString(GetFileNameWithoutExtension(fileName), new char[] { '.' });
            // The plugin segment has one encoded substring replaced by another, because the stored
            // name cannot hold the original text directly.
            pluginName = (string)ReplaceText(parts[parts.Length - 3], StringDecoder.DecodeBase64Unicode("XwA="), StringDecoder.DecodeBase64Unicode("LwA="));
            vin = parts[parts.Length - 2];
            hsn = parts[parts.Length - 1];
            // The name is cut at the first occurrence of a further encoded marker, and left whole
            // when the marker is absent.
            int index = IndexOfText(pluginName, StringDecoder.DecodeBase64Unicode("LQBIAGkAcwB0AG8AcgB5AA=="));
            if (index >= 0)
            {
                pluginName = (string)RemoveFromIndex(pluginName, index);
            }
        }

        public void SaveHistoryItems()
        {
            if (DirectoryExists(HistoryFolder))
            {
                // Goes through GetHistoryItems, so CurrentItem must be set here as well.
                foreach (HistoryItem item in GetHistoryItems())
                {
                    SaveItem(item, HistoryFolder);
                }
            }
        }

        public void StartAction(string name, Vallario.ServiceTool.Plugin.CBCU.History.Action action, IUser user)
        {
            // Only one action can be open at a time: both the item and the action must have been
            // cleared, either by RecordEcuInfo or by ClearCurrentItems.
            if (CurrentItem != null || CurrentAction != null)
            {
                throw new ApplicationException(StringDecoder.DecodeBase64Unicode("QwB1AHIAcgBlAG4AdAAgAGgAaQBzAHQAbwByAHkAIABpAHQAZQBtACAAcwB0AGkAbABsACAAaQBuACAAdQBzAGUALgAgAFUAcwBlACAARQBuAGQAQQBjAHQAaQBvAG4AKAApACAAdABvACAAZgBpAG4AaQBzAGgAIAB1AHMAaQBuAGcAIAB0AGgAZQAgAGMAdQByAHIAZQBuAHQAIABoAGkAcwB0AG8AcgB5ACAAaQB0AGUAbQAuAA=="));
            }
            CurrentItem = new HistoryItem(name, Plugin);
            // The action starts with the user's name, the current UTC time, empty text fields and
            // no rows; rows are appended later.
            CurrentAction = ActionItem.Create(action, (string)GetUserName(user), GetUtcNow(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Plugin, new string[0]);
        }

        public void AddActionRow(params string[] values)
        {
            if (CurrentItem == null || CurrentAction == null)
            {
                throw new ApplicationException(StringDecoder.DecodeBase64Unicode("TgBvACAAYwB1AHIAcgBlAG4AdAAgAGgAaQBzAHQAbwByAHkAIABpAHQAZQBtAC4AIABVAHMAZQAgAFMAdABhAHIAdABBAGMAdABpAG8AbgAoACkAIAB0AG8AIABzAHQAYQByAHQAIABsAG8AZwBnAGkAbgBnACAAYQAgAG4AZQB3ACAAaABpAHMAdABvAHIAeQAgAGkAdABlAG0ALgA="));
            }
            // Rows are held in memory only; nothing reaches disk until RecordEcuInfo.
            CurrentAction.AddRow(values);
        }

        public void ClearCurrentItems()
        {
            CurrentItem = null;
            CurrentAction = null;
        }

        public void RecordEcuInfo(EcuInfoCallResult ecuInfo)
        {
            if (CurrentItem == null || CurrentAction == null)
            {
                throw new ApplicationException(StringDecoder.DecodeBase64Unicode("TgBvACAAYwB1AHIAcgBlAG4AdAAgAGgAaQBzAHQAbwByAHkAIABpAHQAZQBtAC4AIABVAHMAZQAgAFMAdABhAHIAdABBAGMAdABpAG8AbgAoACkAIAB0AG8AIABzAHQAYQByAHQAIABsAG8AZwBnAGkAbgBnACAAYQAgAG4AZQB3ACAAaABpAHMAdABvAHIAeQAgAGkAdABlAG0ALgA="));
            }
            try
            {
                ApplyEcuInfo(ecuInfo);
                AddEcuInfo(CurrentAction, ecuInfo);
                // The VIN and HSN must be set before the lookup below, because both the cache key
                // and IsSameItem compare the HSN.
                CurrentItem.Actions.Add(CurrentAction);
                HistoryItem item = GetHistoryItems().Find(IsSameItem);
                if (item != null)
                {
                    // An item that already exists receives the new data through
                    // CopyHistoryItemData, so the object saved is the cached one and not
                    // CurrentItem.
                    CopyItemData(item, CurrentItem, HistoryFolder);
                }
                else
                {
                    item = CurrentItem;
                    GetHistoryItems().Add(item);
                }
                SaveItem(item, HistoryFolder);
            }
            finally
            {
                // Runs on failure as well, so a save or parse error still leaves the manager ready
                // for the next StartAction.
                CurrentAction = null;
                CurrentItem = null;
            }
        }

        private void ApplyEcuInfo(EcuInfoCallResult ecuInfo)
        {
            SetVin(CurrentItem, GetEcuVin(ecuInfo));
            SetHsn(CurrentItem, GetEcuSerial(ecuInfo));
        }

        private bool IsSameItem(HistoryItem item)
        {
            // The VIN is not compared: two records with the same plugin name and HSN merge even if
            // their VINs differ.
            return StringsEqual(GetPluginName(item), GetPluginName(CurrentItem)) && StringsEqual(GetHsn(item), GetHsn(CurrentItem));
        }

        /// <summary>
        /// These helpers cast their object arguments to the concrete types, so a wrong type throws
        /// InvalidCastException.
        /// </summary>
        internal static object GetFileNameWithoutExtension(object path) { return Path.GetFileNameWithoutExtension((string)path); }
        internal static object SplitString(object text, char[] separators) { return ((string)text).Split(separators); }
        internal static object ReplaceText(object text, object oldValue, object newValue) { return ((string)text).Replace((string)oldValue, (string)newValue); }
        internal static int IndexOfText(object text, object value) { return ((string)text).IndexOf((string)value); }
        internal static object RemoveFromIndex(object text, int index) { return ((string)text).Remove(index); }
        internal static bool DirectoryExists(object path) { return Directory.Exists((string)path); }
        internal static void SaveItem(object item, object folder) { ((HistoryItem)item).Save((string)folder); }
        internal static object GetUserName(object user) { return ((IUser)user).UserName; }
        internal static DateTime GetUtcNow() { return DateTime.UtcNow; }
        internal static void AddEcuInfo(object action, object ecuInfo) { ((ActionItem)action).AddCBCUInfo((EcuInfoCallResult)ecuInfo); }
        internal static void CopyItemData(object target, object source, object folder) { ((HistoryItem)target).CopyHistoryItemData((HistoryItem)source, (string)folder); }
        internal static object GetEcuVin(object ecuInfo) { return ((EcuInfoCallResult)ecuInfo).VIN; }
        internal static void SetVin(object item, object vin) { ((HistoryItem)item).VIN = (string)vin; }
        internal static object GetEcuSerial(object ecuInfo) { return ((EcuInfoCallResult)ecuInfo).ECUSN; }
        internal static void SetHsn(object item, object hsn) { ((HistoryItem)item).HSN = (string)hsn; }
        internal static object GetPluginName(object item) { return ((HistoryItem)item).PluginName; }
        /// <summary>
        /// Ordinal string equality; two nulls compare equal.
        /// </summary>
        internal static bool StringsEqual(object first, object second) { return (string)first == (string)second; }
        internal static object GetHsn(object item) { return ((HistoryItem)item).HSN; }
    }
}
