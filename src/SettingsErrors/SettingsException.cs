/*
 * Declares an exception type with only a parameterless constructor, so it carries the default
 * message and no inner exception.
 */
using System;

namespace SettingsErrors {
    internal class SettingsException : System.Exception {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SettingsException() {
		}
		static SettingsException() {
		}
	}
}
