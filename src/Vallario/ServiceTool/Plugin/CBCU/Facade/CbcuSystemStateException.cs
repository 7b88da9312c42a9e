/*
 * Turns a numeric CBCU system-state error code into a message text. A static table, filled once,
 * maps known codes to default texts. The Message property builds a localization key from the code
 * and passes the matching table entry as the default text.
 */
using System;
using System.Collections.Generic;
using Vallario.ServiceTool.Interface;

namespace Vallario.ServiceTool.Plugin.CBCU.Facade
{
	public class CbcuSystemStateException : Exception
	{
		private ILocalizer m_Localizer;
		public int ErrorCode { get; private set; }
		/// <summary>
		/// Computed on every read rather than stored, so it always follows the current ErrorCode.
		/// </summary>
		public override string Message {
			get {
				return ParseCBCUSystemStateExceptionCode(ErrorCode);
			}
		}
		/// <summary>
		/// Pads the code to at least two uppercase hex digits: code 195 gives
		/// CBCUSystemStateException_C3, code 7 gives CBCUSystemStateException_07, and 256 gives
		/// CBCUSystemStateException_100.
		/// </summary>
		private const string CBCUSystemStateExceptionkey = "CBCUSystemStateException_{0:X2}";
		private static readonly Dictionary<int, string> _messages;

		/// <summary>
		/// Runs once, before the type is first used, so every instance shares one table. Add throws
		/// on a repeated key, so each code may appear only once.
		/// </summary>
		static CbcuSystemStateException()
		{
			_messages = new Dictionary<int, string>();
			_messages.Add(0, StringDecoder.DecodeBase64Unicode("VQBuAGsAbgBvAHcAbgAgAGUAcgByAG8AcgA="));
			_messages.Add(195, StringDecoder.DecodeBase64Unicode("UwBvAGYAdAB3AGEAcgBlACAAdgBlAHIAcwBpAG8AbgAgAG4AdQBtAGIAZQByACAAYgBlAHQAdwBlAGUAbgAgAGYAbABhAHMAaABsAGEAbwBkAGUAcgAsACAAYgBhAHMAZQAgAHMAeQBzAHQAZQBtACAAYQBuAGQAIABQAEwAQwAgAGkAcwAgAG4AbwB0ACAAaQBkAGUAbgB0AGkAYwBhAGwA"));
			_messages.Add(130, StringDecoder.DecodeBase64Unicode("dQAzADIAUwB2AFYAZQByAHMAaQBvAG4AIABuAG8AdAAgAHMAdQBwAHAAbwByAHQAZQBkACAAYgB5ACAAYwB1AHIAcgBlAG4AdAAgAGYAbABhAHMAaABsAG8AYQBkAGUAcgAgAHYAZQByAHMAaQBvAG4A"));
			_messages.Add(131, StringDecoder.DecodeBase64Unicode("dQAzADIAQgBsAG8AYwBrAFMAdABhAHIAdAAgAHYAYQBsAHUAZQAgAGkAcwAgAG4AbwB0ACAAYwBvAHIAcgBlAHMAcABvAG4AZABpAG4AZwAgAHQAbwAgAHAAYQByAGEAbQBlAHQAZQByACAAaQBuACAAcgBlAHEAdQBlAHMAdABEAG8AdwBuAGwAbwBhAGQAIABzAGUAcgB2AGkAYwBlACAAcgBlAHEAdQBlAHMAdAA="));
			_messages.Add(132, StringDecoder.DecodeBase64Unicode("dQAzADIAQgBsAG8AYwBrAFMAaQB6AGUAIAB2AGEAbAB1AGUAIABpAHMAIABuAG8AdAAgAGMAbwByAHIAZQBzAHAAbwBuAGQAaQBuAGcAIAB0AG8AIABwAGEAcgBhAG0AZQB0AGUAcgAgAGkAbgAgAHIAZQBxAHUAZQBzAHQARABvAHcAbgBsAG8AYQBkACAAcwBlAHIAdgBpAGMAZQAgAHIAZQBxAHUAZQBzAHQA"));
			_messages.Add(133, StringDecoder.DecodeBase64Unicode("dQAzADIAQgBsAG8AYwBrAEMAcgBjAFMAaQB6AGUAOgAgAFYAYQBsAHUAZQAgAGkAcwAgAGMAaABlAGMAawBlAGQAIAB2AGEAbABpAGQAIABpAGYAIABpAHQAIABpAHMAIABsAGUAcwBzACAAbwByACAAZQBxAHUAYQBsACAAdABvACAAdABoAGUAIAB2AGEAbAB1AGUAIABvAGYAIAB1ADMAMgBCAGwAbwBjAGsAUwBpAHoAZQA="));
			_messages.Add(134, StringDecoder.DecodeBase64Unicode("dQAzADIAQQBwAHAAQwBoAGUAYwBrAFMAdQBtADoAIABWAGEAbAB1AGUAIABpAHMAIABuAG8AdAAgAGMAbwByAHIAZQBzAHAAbwBuAGQAaQBuAGcAIAB0AG8AIABjAGEAbABjAHUAbABhAHQAZQBkACAAdgBhAGwAdQBlAA=="));
			_messages.Add(129, StringDecoder.DecodeBase64Unicode("dQAxADYAQQBkAG0AaQBuAEgAZQBhAGQAZQByAFQAeQBwAGUAIABuAG8AdAAgAHMAdQBwAHAAbwByAHQAZQBkACAAYgB5ACAAYwB1AHIAcgBlAG4AdAAgAGYAbABhAHMAaABsAG8AYQBkAGUAcgAgAHYAZQByAHMAaQBvAG4A"));
			_messages.Add(193, StringDecoder.DecodeBase64Unicode("QgBhAHMAZQAgAHMAeQBzAHQAZQBtACAAcwB0AGEAdAB1AHMAdwBvAHIAZAAgAGkAcwAgAHAAcgBlAHMAZQBuAHQAIABiAHUAdAAgAG4AbwAgAHYAYQBsAGkAZAAgAFAATABDACAAcwB0AGEAdAB1AHMAIAB3AG8AcgBkACAAaQBzACAAcAByAGUAcwBlAG4AdAA="));
			_messages.Add(194, "");
		}

		private string ParseCBCUSystemStateExceptionCode(int code)
		{
			// The default text is the entry for the code, or the entry for code 0 when the code is
			// not in the table. Both FindText and the table use the same code, so key and default
			// always match.
			return m_Localizer.FindText(
				string.Format(CBCUSystemStateExceptionkey, code),
				_messages.ContainsKey(code) ? _messages[code] : _messages[0]);
		}
	}
}
