using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
	public partial class HistoryDataSet : DataSet
	{
		public partial class DiagnosticsDataTable : TypedTableBase<DiagnosticsRow>
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetRowByIndex(object rows, int index)
			{
				return ((DataRowCollection)rows)[index];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CombineDelegates(object source, object value)
			{
				return Delegate.Combine((Delegate)source, (Delegate)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object RemoveDelegate(object source, object value)
			{
				return Delegate.Remove((Delegate)source, (Delegate)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddRow(object rows, object row)
			{
				((DataRowCollection)rows).Add((DataRow)row);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CreateNewRow(object table)
			{
				return ((DataTable)table).NewRow();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetItemArray(object row, object value)
			{
				((DataRow)row).ItemArray = (object[])value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CloneTable(object table)
			{
				return ((DataTable)table).Clone();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeVars(object table)
			{
				((DiagnosticsDataTable)table).BindColumns();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetColumns(object table)
			{
				return ((DataTable)table).Columns;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetColumnByName(object columns, object name)
			{
				return ((DataColumnCollection)columns)[(string)name];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
			{
				return Type.GetTypeFromHandle(handle);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddColumn(object columns, object value)
			{
				((DataColumnCollection)columns).Add((DataColumn)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RaiseRowChanged(object table, object e)
			{
				((DiagnosticsDataTable)table).CallBaseOnRowChanged((DataRowChangeEventArgs)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetChangeRow(object e)
			{
				return ((DataRowChangeEventArgs)e).Row;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static DataRowAction GetChangeAction(object e)
			{
				return ((DataRowChangeEventArgs)e).Action;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InvokeRowChangeHandler(object handler, object sender, object e)
			{
				((DiagnosticsRowChangeEventHandler)handler).Invoke(sender, (DiagnosticsRowChangeEvent)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RaiseRowChanging(object table, object e)
			{
				((DiagnosticsDataTable)table).CallBaseOnRowChanging((DataRowChangeEventArgs)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RaiseRowDeleted(object table, object e)
			{
				((DiagnosticsDataTable)table).CallBaseOnRowDeleted((DataRowChangeEventArgs)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RaiseRowDeleting(object table, object e)
			{
				((DiagnosticsDataTable)table).CallBaseOnRowDeleting((DataRowChangeEventArgs)e);
			}

			private void CallBaseOnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
			}

			private void CallBaseOnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
			}

			private void CallBaseOnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
			}

			private void CallBaseOnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RemoveRow(object rows, object row)
			{
				((DataRowCollection)rows).Remove((DataRow)row);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetSchemaAnyNamespace(object any, object value)
			{
				((XmlSchemaAny)any).Namespace = (string)value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetMinOccurs(object particle, decimal value)
			{
				((XmlSchemaParticle)particle).MinOccurs = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetMaxOccurs(object particle, decimal value)
			{
				((XmlSchemaParticle)particle).MaxOccurs = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetProcessContents(object any, XmlSchemaContentProcessing value)
			{
				((XmlSchemaAny)any).ProcessContents = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetGroupItems(object group)
			{
				return ((XmlSchemaGroupBase)group).Items;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int AddSchemaObject(object collection, object item)
			{
				return ((XmlSchemaObjectCollection)collection).Add((XmlSchemaObject)item);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetAttributeName(object attribute, object value)
			{
				((XmlSchemaAttribute)attribute).Name = (string)value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetDataSetNamespace(object dataSet)
			{
				return ((DataSet)dataSet).Namespace;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetAttributeFixedValue(object attribute, object value)
			{
				((XmlSchemaAttribute)attribute).FixedValue = (string)value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetComplexTypeAttributes(object complexType)
			{
				return ((XmlSchemaComplexType)complexType).Attributes;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetComplexTypeParticle(object complexType, object value)
			{
				((XmlSchemaComplexType)complexType).Particle = (XmlSchemaParticle)value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSerializableSchema(object dataSet)
			{
				return ((HistoryDataSet)dataSet).GetSchemaSerializable();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetTargetNamespace(object schema)
			{
				return ((XmlSchema)schema).TargetNamespace;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool SchemaSetContains(object schemaSet, object targetNamespace)
			{
				return ((XmlSchemaSet)schemaSet).Contains((string)targetNamespace);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteSchemaToStream(object schema, object value)
			{
				((XmlSchema)schema).Write((Stream)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSchemasByNamespace(object schemaSet, object targetNamespace)
			{
				return ((XmlSchemaSet)schemaSet).Schemas((string)targetNamespace);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEnumeratorOf(object enumerable)
			{
				return ((IEnumerable)enumerable).GetEnumerator();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEnumeratorCurrent(object enumerator)
			{
				return ((IEnumerator)enumerator).Current;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetStreamLength(object stream, long value)
			{
				((Stream)stream).SetLength(value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long GetStreamLength(object stream)
			{
				return ((Stream)stream).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetStreamPosition(object stream, long value)
			{
				((Stream)stream).Position = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long GetStreamPosition(object stream)
			{
				return ((Stream)stream).Position;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ReadStreamByte(object stream)
			{
				return ((Stream)stream).ReadByte();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool MoveEnumeratorNext(object enumerator)
			{
				return ((IEnumerator)enumerator).MoveNext();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object stream)
			{
				((Stream)stream).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object AddSchema(object schemaSet, object schema)
			{
				return ((XmlSchemaSet)schemaSet).Add((XmlSchema)schema);
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public partial class DiagnosticsRow : DataRow
		{
			private object diagnosticsTable;

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal DiagnosticsRow(DataRowBuilder rb)
				: base(rb)
			{
				diagnosticsTable = (DiagnosticsDataTable)Table;
			}

			static DiagnosticsRow()
			{
			}

			[DebuggerNonUserCode]
			public string Status
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetStatusColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBTAHQAYQB0AHUAcwAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetStatusColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string Priority
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetPriorityColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBQAHIAaQBvAHIAaQB0AHkAJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcARABpAGEAZwBuAG8AcwB0AGkAYwBzACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetPriorityColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string Spn
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetSpnColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBTAHAAbgAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetSpnColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string Fmi
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetFmiColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAG0AaQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetFmiColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string Occurrence
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetOccurrenceColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBPAGMAYwB1AHIAcgBlAG4AYwBlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAEQAaQBhAGcAbgBvAHMAdABpAGMAcwAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetOccurrenceColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string Timestamp
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetTimestampColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBUAGkAbQBlAHMAdABhAG0AcAAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetTimestampColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string Mileage
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetMileageColumn(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBNAGkAbABlAGEAZwBlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAEQAaQBhAGcAbgBvAHMAdABpAGMAcwAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetMileageColumn(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string FreezeFrame1
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetFreezeFrame1Column(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetFreezeFrame1Column(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string FreezeFrame2
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetFreezeFrame2Column(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMgAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetFreezeFrame2Column(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string FreezeFrame3
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetFreezeFrame3Column(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMwAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetFreezeFrame3Column(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string FreezeFrame4
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetFreezeFrame4Column(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUANAAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetFreezeFrame4Column(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			public string FreezeFrame5
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					try
					{
						return (string)GetDataRowValue(this, GetFreezeFrame5Column(diagnosticsTable));
					}
					catch (InvalidCastException innerException)
					{
						throw new StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUANQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), innerException);
					}
				}
				[DebuggerNonUserCode]
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					SetColumnValue(this, GetFreezeFrame5Column(diagnosticsTable), value);
				}
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsStatusNull()
			{
				return IsColumnNull(this, GetStatusColumn(diagnosticsTable));
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetStatusNull()
			{
				SetColumnValue(this, GetStatusColumn(diagnosticsTable), DBNull.Value);
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsPriorityNull()
			{
				return IsColumnNull(this, GetPriorityColumn(diagnosticsTable));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerNonUserCode]
			public void SetPriorityNull()
			{
				SetColumnValue(this, GetPriorityColumn(diagnosticsTable), DBNull.Value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerNonUserCode]
			public bool IsSpnNull()
			{
				return IsColumnNull(this, GetSpnColumn(diagnosticsTable));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerNonUserCode]
			public void SetSpnNull()
			{
				SetColumnValue(this, GetSpnColumn(diagnosticsTable), DBNull.Value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerNonUserCode]
			public bool IsFmiNull()
			{
				return IsColumnNull(this, GetFmiColumn(diagnosticsTable));
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetFmiNull()
			{
				SetColumnValue(this, GetFmiColumn(diagnosticsTable), DBNull.Value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerNonUserCode]
			public bool IsOccurrenceNull()
			{
				return IsColumnNull(this, GetOccurrenceColumn(diagnosticsTable));
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetOccurrenceNull()
			{
				SetColumnValue(this, GetOccurrenceColumn(diagnosticsTable), DBNull.Value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[DebuggerNonUserCode]
			public bool IsTimestampNull()
			{
				return IsColumnNull(this, GetTimestampColumn(diagnosticsTable));
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetTimestampNull()
			{
				SetColumnValue(this, GetTimestampColumn(diagnosticsTable), DBNull.Value);
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsMileageNull()
			{
				return IsColumnNull(this, GetMileageColumn(diagnosticsTable));
			}

			[DebuggerNonUserCode]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetMileageNull()
			{
				SetColumnValue(this, GetMileageColumn(diagnosticsTable), DBNull.Value);
			}
		}
	}
}
