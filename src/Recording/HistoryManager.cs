/*
 * Records actions done on ZR32A units into history files in one folder and caches the items of one
 * HSN. StartAction opens an item and an action, AddActionRow adds rows, and EndAction or
 * ClearCurrent closes them, with only one pair open at a time. EndAction stamps them with the
 * unit's VIN and serial, merges them into the cached item with the same plug-in name and HSN or
 * adds a new one, and saves that item.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Vallario.ServiceTool.Plugin.ZR32A;
using Vallario.ServiceTool.Plugin.ZR32A.History;
using Vallario.ZR32AFacade;
using Vallario.ServiceTool.Interface;
using Action = Vallario.ServiceTool.Plugin.CBCU.History.Action;

namespace Recording
{
    internal class HistoryManager
    {
        /// <summary>
        /// This is held as object and cast back to List&lt;HistoryItem&gt; in GetItems; null means
        /// nothing has been loaded yet.
        /// </summary>
        private object historyItems;
        private string historyItemsHsn;
        private string historyItemDirectoryName;
        private HistoryItem currentHistoryItem;
        private ActionItem currentActionItem;
        private EcuDevice device;

        /// <summary>Records into the given folder the actions done on the plug-in's units.</summary>
        internal HistoryManager(string historyFolder, EcuDevice device)
        {
            HistoryItemDirectoryName = historyFolder;
            _ZR32ADevice = device;
        }

        private string HistoryItemDirectoryName
        {
            get
            {
                return historyItemDirectoryName;
            }
            set
            {
                historyItemDirectoryName = value;
            }
        }

        private HistoryItem _CurrentHistoryItem
        {
            get
            {
                return currentHistoryItem;
            }
            set
            {
                currentHistoryItem = value;
            }
        }

        private ActionItem _CurrentActionItem
        {
            get
            {
                return currentActionItem;
            }
            set
            {
                currentActionItem = value;
            }
        }

        private EcuDevice _ZR32ADevice
        {
            get
            {
                return device;
            }
            set
            {
                device = value;
            }
        }

        public List<HistoryItem> GetItems()
        {
            // With no open item the cache is kept whatever HSN it holds. For example, a cache
            // loaded for HSN "A" is reloaded once the open item's HSN is "B", but is returned
            // unchanged while no item is open.
            if (historyItems == null || _CurrentHistoryItem != null && historyItemsHsn != _CurrentHistoryItem.HSN)
            {
                historyItems = _GetHistoryItemsFromDisk();
                historyItemsHsn = _CurrentHistoryItem?.HSN;
            }
            return (List<HistoryItem>)historyItems;
        }

        private List<HistoryItem> _GetHistoryItemsFromDisk()
        {
            List<HistoryItem> list = new List<HistoryItem>();
            if (Directory.Exists(HistoryItemDirectoryName))
            {
                string[] files = Directory.GetFiles(HistoryItemDirectoryName);
                foreach (string file in files)
                {
                    string vin = null;
                    string name = null;
                    string hsn = null;
                    // A file name with fewer than three dot-separated parts throws here and ends
                    // the whole load.
                    ParseFileName(file, out name, out vin, out hsn);
                    if (_CurrentHistoryItem == null || hsn == _CurrentHistoryItem.HSN)
                    {
                        list.Add(HistoryItem.Load(file, _ZR32ADevice));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Parts are counted from the end, so "Tool.V9.S7" gives name "Tool", vin "V9" and hsn
        /// "S7". HistoryStore.ParseFileName calls this.
        /// </summary>
        public static void ParseFileName(string fileName, out string name, out string vin, out string hsn)
        {
            string[] parts = Path.GetFileNameWithoutExtension(fileName).Split(new char[] { '.' });
            name = parts[parts.Length - 3];
            vin = parts[parts.Length - 2];
            hsn = parts[parts.Length - 1];
            // Everything from the first match of this marker onward is cut from the name; with no
            // match the name stays whole.
            int index = name.IndexOf(StringDecoder.DecodeBase64Unicode("LQBIAGkAcwB0AG8AcgB5AA=="));
            if (index >= 0)
            {
                name = name.Remove(index);
            }
        }

        /// <summary>
        /// This saves every cached item, not just the current one, and writes nothing if the folder
        /// is missing; GetItems may reload the cache first.
        /// </summary>
        public void SaveHistoryItems()
        {
            if (Directory.Exists(HistoryItemDirectoryName))
            {
                foreach (HistoryItem historyItem in GetItems())
                {
                    historyItem.Save(HistoryItemDirectoryName);
                }
            }
        }

        public void StartAction(string pluginName, Action action, IUser user)
        {
            if (_CurrentHistoryItem != null || _CurrentActionItem != null)
            {
                throw new ApplicationException(StringDecoder.DecodeBase64Unicode("QwB1AHIAcgBlAG4AdAAgAGgAaQBzAHQAbwByAHkAIABpAHQAZQBtACAAcwB0AGkAbABsACAAaQBuACAAdQBzAGUALgAgAFUAcwBlACAARQBuAGQAQQBjAHQAaQBvAG4AKAApACAAdABvACAAZgBpAG4AaQBzAGgAIAB1AHMAaQBuAGcAIAB0AGgAZQAgAGMAdQByAHIAZQBuAHQAIABoAGkAcwB0AG8AcgB5ACAAaQB0AGUAbQAuAA=="));
            }
            HistoryItem historyItem = new HistoryItem(pluginName, _ZR32ADevice);
            _CurrentHistoryItem = historyItem;
            // The action is stamped with the user's name and the UTC time, with its other fields
            // empty.
            _CurrentActionItem = ActionItem.Create(action, user.UserName, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, _ZR32ADevice, new string[0]);
        }

        public void AddActionRow(params string[] row)
        {
            if (_CurrentHistoryItem == null || _CurrentActionItem == null)
            {
                throw new ApplicationException(StringDecoder.DecodeBase64Unicode("TgBvACAAYwB1AHIAcgBlAG4AdAAgAGgAaQBzAHQAbwByAHkAIABpAHQAZQBtAC4AIABVAHMAZQAgAFMAdABhAHIAdABBAGMAdABpAG8AbgAoACkAIAB0AG8AIABzAHQAYQByAHQAIABsAG8AZwBnAGkAbgBnACAAYQAgAG4AZQB3ACAAaABpAHMAdABvAHIAeQAgAGkAdABlAG0ALgA="));
            }
            _CurrentActionItem.AddRow(row);
        }

        /// <summary>
        /// This drops the open item and action without saving them, so StartAction can be called
        /// again.
        /// </summary>
        public void ClearCurrent()
        {
            _CurrentHistoryItem = null;
            _CurrentActionItem = null;
        }

        public void EndAction(EcuInfoCallResult ecuInfo)
        {
            if (_CurrentHistoryItem == null || _CurrentActionItem == null)
            {
                throw new ApplicationException(StringDecoder.DecodeBase64Unicode("TgBvACAAYwB1AHIAcgBlAG4AdAAgAGgAaQBzAHQAbwByAHkAIABpAHQAZQBtAC4AIABVAHMAZQAgAFMAdABhAHIAdABBAGMAdABpAG8AbgAoACkAIAB0AG8AIABzAHQAYQByAHQAIABsAG8AZwBnAGkAbgBnACAAYQAgAG4AZQB3ACAAaABpAHMAdABvAHIAeQAgAGkAdABlAG0ALgA="));
            }
            try
            {
                // The VIN and HSN go onto the open item first, because GetItems keys the cache on
                // its HSN and the match compares it.
                ApplyEcuInfo(ecuInfo);
                _CurrentActionItem.AddZR32AInfo(ecuInfo);
                _CurrentHistoryItem.Actions.Add(_CurrentActionItem);
                List<HistoryItem> items = GetItems();
                HistoryItem historyItem = items.Find(IsMatchingHistoryItem);
                if (historyItem != null)
                {
                    historyItem.CopyHistoryItemData(_CurrentHistoryItem, HistoryItemDirectoryName);
                }
                else
                {
                    historyItem = _CurrentHistoryItem;
                    // The HSN has not changed since the call above, so this returns the same
                    // cached list and the item joins it.
                    GetItems().Add(historyItem);
                }
                // Only the merged or added item is written.
                historyItem.Save(HistoryItemDirectoryName);
            }
            finally
            {
                // This runs even when a step above throws, so a failed action never blocks the
                // next StartAction.
                _CurrentActionItem = null;
                _CurrentHistoryItem = null;
            }
        }

        private void ApplyEcuInfo(EcuInfoCallResult ecuInfo)
        {
            _CurrentHistoryItem.VIN = ecuInfo.VIN;
            _CurrentHistoryItem.HSN = ecuInfo.ECUSN;
        }

        private bool IsMatchingHistoryItem(HistoryItem historyItem)
        {
            // The VIN is not compared, so units with the same plug-in name and HSN share one
            // record; == is ordinal and true when both sides are null.
            return historyItem.PluginName == _CurrentHistoryItem.PluginName && historyItem.HSN == _CurrentHistoryItem.HSN;
        }
    }
}
