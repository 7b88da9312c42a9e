using Support.Exceptions;
using Vallario.ServiceTool.Plugin;
using Vallario.ServiceTool.Plugin.CBCU;
using System;
using System.Runtime.CompilerServices;

namespace Reporting.LocalizedErrors
{

	/// <summary>
	/// Ausnahme mit lokalisierter Beschreibung, die eine betroffene Datei nennt.
	/// </summary>
	internal class FileLocalizedException : LocalizableException
	{

		/// <summary>
		/// Pfad zur betroffenen Datei.
		/// </summary>
		private string fileName;

		/// <summary>
		/// Initialisiert eine neue Instanz dieser Klasse.
		/// </summary>
		/// <param name="filename">Pfad zur betroffenen Datei.</param>
		/// <param name="innerException">Der Auslöser der Ausnahme.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FileLocalizedException(string filename, Exception innerException) : base(innerException.Message, innerException)
		{
			SetFileName(filename);
		}

		/// <summary>
		/// Gibt eine lokalisierte und vom Kontext abhängige Beschreibung des Fehlers zurück.
		/// </summary>
		public override string LocalizedMessage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Localizer.Find(StringDecoder.DecodeBase64Unicode(""), new object[] { GetFileName() });
			}
		}

		/// <summary>
		/// Ruft den Pfad zur betroffenen Datei ab.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal string GetFileName()
		{
			return fileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetFileName(string value)
		{
			fileName = value;
		}
	}

}
