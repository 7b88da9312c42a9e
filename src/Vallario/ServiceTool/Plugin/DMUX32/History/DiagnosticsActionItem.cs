/*
 * Holds one diagnostics action of a history file as a flat array of strings and turns it into two
 * views: a typed table (Data), which the base class writes out in Save, and a list of
 * DiagnosticItem objects shown by a DiagnosticsControl. Both views read the values in blocks of
 * the table's column count. Each view is built on first access and then cached. The translator
 * given at construction is handed to every item and to its additional info.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Vallario.ServiceTool.Plugin.DMUX32.Diagnostics;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;
using DiagnosticsTranslator = Vallario.ServiceTool.Plugin.CBCU.Diagnostics.DiagnosticsTranslator;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
	public class DiagnosticsActionItem : ActionItem
	{
		/// <summary>
		/// The constructor's values as one flat array; each block of Columns.Count values is one
		/// row.
		/// </summary>
		private object data;

		/// <summary>
		/// Null until Data is first read; after that the same table is returned, including any rows
		/// added by AddRow.
		/// </summary>
		private object dataTable;

		private object diagnosticItems;

		private object diagnosticsControl;

		private DiagnosticsTranslator diagnosticsTranslator;

		public DiagnosticsActionItem(Action action, string user, DateTime timestamp, string dmux32SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr, DiagnosticsTranslator translator, params string[] data)
			: base(action, user, timestamp, dmux32SerialNumber, plcSoftwareNr, plcSoftwareVersionNr, ecuSoftwareNr, ecuSoftwareVersionNr, fldSoftwareNr, fldSoftwareVersionNr)
		{
			Translator = translator;
			this.data = data;
		}

		public List<DiagnosticItem> DiagnosticItems
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if (diagnosticItems == null)
				{
					// Built from the constructor values, not from Data, so rows later added with
					// AddRow do not appear in this list.
					diagnosticItems = GetDiagnosticItems((string[])data);
				}
				return (List<DiagnosticItem>)diagnosticItems;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private HistoryDataSet.DiagnosticsDataTable ConvertDataToDataTable()
		{
			HistoryDataSet.DiagnosticsDataTable diagnosticsDataTable = new HistoryDataSet.DiagnosticsDataTable();
			object[] values = (object[])data;
			// Stops when a full row no longer fits: with 12 columns and 30 values, rows start at 0
			// and 12, and the last 6 values are ignored.
			for (int i = 0; i + diagnosticsDataTable.Columns.Count <= values.Length; i += diagnosticsDataTable.Columns.Count)
			{
				diagnosticsDataTable.AddDiagnosticsRow((string)values[i], (string)values[i + 1], (string)values[i + 2], (string)values[i + 3], (string)values[i + 4], (string)values[i + 5], (string)values[i + 6], (string)values[i + 7], (string)values[i + 8], (string)values[i + 9], (string)values[i + 10], (string)values[i + 11]);
			}
			return diagnosticsDataTable;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private List<DiagnosticItem> GetDiagnosticItems(string[] data)
		{
			List<DiagnosticItem> items = new List<DiagnosticItem>();
			// Created only to read its column count, so the list uses the same row width as Data.
			HistoryDataSet.DiagnosticsDataTable diagnosticsDataTable = new HistoryDataSet.DiagnosticsDataTable();
			for (int i = 0; i + diagnosticsDataTable.Columns.Count <= data.Length; i += diagnosticsDataTable.Columns.Count)
			{
				// The first four values are passed in the order 2, 3, 0, 1; value 2 is passed
				// again to the additional info, which takes values 6 to 11.
				items.Add(new DiagnosticItem(data[i + 2], data[i + 3], data[i], data[i + 1], data[i + 4], data[i + 5], new AdditionalInfoItem(data[i + 6], data[i + 7], data[i + 8], data[i + 9], data[i + 10], data[i + 11], data[i + 2], Translator), Translator));
			}
			return items;
		}

		private DiagnosticsTranslator Translator
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return diagnosticsTranslator;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				diagnosticsTranslator = value;
			}
		}

		public override DataTable Data
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if (dataTable == null)
				{
					dataTable = ConvertDataToDataTable();
				}
				return (DataTable)dataTable;
			}
		}

		public override UserControl DataControl
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if (diagnosticsControl == null)
				{
					// The control is created once and reused, but its items are set again on every
					// read.
					diagnosticsControl = new DiagnosticsControl();
				}
				((DiagnosticsControl)diagnosticsControl).SetDiagnosticItems(DiagnosticItems);
				return (UserControl)diagnosticsControl;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void AddRow(params string[] data)
		{
			int columnCount = Data.Columns.Count;
			// Only a row of exactly the column count is accepted; otherwise an
			// ApplicationException carrying the count is thrown and no row is added.
			if (data.Length != columnCount)
			{
				throw new ApplicationException(string.Concat(StringDecoder.DecodeBase64Unicode("RABpAGEAZwBuAG8AcwB0AGkAYwBzACAAZABhAHQAYQAgAG0AdQBzAHQAIABjAG8AbgBzAGkAcwB0ACAAbwBmACAA"), columnCount, StringDecoder.DecodeBase64Unicode("")));
			}
			(Data as HistoryDataSet.DiagnosticsDataTable).AddDiagnosticsRow(data[0], data[1], data[2], data[3], data[4], data[5], data[6], data[7], data[8], data[9], data[10], data[11]);
		}
	}
}
