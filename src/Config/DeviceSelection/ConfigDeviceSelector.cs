using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU.Facade;
using System.Runtime.CompilerServices;

namespace Config.DeviceSelection
{
	/// <summary>
	/// Diese Klasse kapselt den Zugriff auf das in der Konfiguration ausgewählte Gerät.
	/// </summary>
	internal class ConfigDeviceSelector : IDeviceSelection
	{

		/// <summary>
		/// Die Konfiguration, die vorgibt welches Gerät verwendet wird.
		/// </summary>
		private object configuration;

		/// <summary>
		/// Initialisiert eine neue Instanz dieser Klasse.
		/// </summary>
		/// <param name="configuration">Die Konfiguration des Werkzeugs.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ConfigDeviceSelector(IConfiguration configuration)
		{
			this.configuration = configuration;
		}

		/// <summary>
		/// Gibt die Geräte ID des verwendeten Gerätes zurück.
		/// </summary>
		/// <returns>Die Geräte ID.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetDeviceID()
		{
			return ReadDeviceId(configuration);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReadDeviceId(object configuration)
		{
			return ((IConfiguration)configuration).DeviceId;
		}
	}

}
