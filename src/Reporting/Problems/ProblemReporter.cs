/*
 * Shows message boxes that describe problem codes. A code is resolved through Localizer.Find to a
 * ProblemDescription. Its ProblemType chooses the caption and icon, and its Text, when present, is
 * appended to the message. ShowReport and ShowProblem both end in ShowProblemDialog.
 * ShowOperationError does the same for an OperationException's Code and also puts the exception
 * itself into the message. ShowProblemMessage shows the caller's text when the code has no
 * description text. The small static helpers only cast their object arguments and forward to the
 * library calls.
 */
using Vallario.ServiceTool.Plugin;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ServiceTool.Plugin.Common.Operations;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Reporting.Problems
{

	/// <summary>
	/// Sorgt für die Anzeige einer Meldung für den Benutzer.
	/// </summary>
	internal class ProblemReporter
	{

		/// <summary>
		/// Definiert die Typen eines Fehlers.
		/// </summary>
		internal enum ReportKind
		{
			/// <summary>
			/// ShowReport passes the integer value of each member unchanged as the problem code, so
			/// renumbering a member changes which description is shown.
			/// </summary>
			Primary = 1,

			Secondary = 2,

			AsamFileError = 3
		}

		/// <summary>
		/// Initialisiert eine neue Instanz dieser Klasse.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProblemReporter()
		{
		}

		/// <summary>
		/// Zeigt die hinterlegte Beschreibung zu der angegebenen Meldungsart als Nachricht an.
		/// </summary>
		/// <param name="kind">Die Art der Meldung, deren Wert als Fehlercode verwendet wird.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowReport(ReportKind kind)
		{
			ShowProblem((int)kind);
		}

		/// <summary>
		/// Ermittelt und zeigt die hinterlegte Beschreibung eines Fehlercodes als Nachricht an. Dabei
		/// wird der Typ des Fehlers bestimmt und eine entsprechende Nachricht angezeigt.
		/// </summary>
		/// <param name="code">Der Fehlercode.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowProblemDialog(long code)
		{
			// Masking clears the lowest eight bits. For example, 67329 masks to 67328 and is
			// looked up as 67328, while 67584 masks to itself, which differs from 67328, so it is
			// looked up unchanged.
			long maskedCode = code & 0xFFFFFF00L;
			ProblemDescription problem = (ProblemDescription)FindProblem((maskedCode == 67328L) ? maskedCode : code);
			string caption = string.Empty;
			MessageBoxImage image = MessageBoxImage.None;
			// The code text is built once and reused in both message layouts below.
			string codeText = code.ToString(StringDecoder.DecodeBase64Unicode("WAA4AA=="));
			// Error gets the Hand icon and Warning gets the Exclamation icon. Every other type
			// falls to the default case with the Asterisk icon.
			switch (GetProblemType(problem))
			{
			case ProblemDescription._ProblemType.Error:
				caption = (string)FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA=="));
				image = MessageBoxImage.Hand;
				break;
			case ProblemDescription._ProblemType.Warning:
				caption = (string)FindText(StringDecoder.DecodeBase64Unicode(""));
				image = MessageBoxImage.Exclamation;
				break;
			default:
				caption = (string)FindText(StringDecoder.DecodeBase64Unicode("SQBuAGYAbwByAG0AYQB0AGkAbwBuAA=="));
				image = MessageBoxImage.Asterisk;
				break;
			}
			// IsDifferent compares string values, so a null Text also takes the first branch,
			// where string.Format renders it as nothing. Only exactly empty text uses the shorter
			// three-argument layout.
			string message = (string)(IsDifferent(GetProblemText(problem), string.Empty)
				? FormatMessage(StringDecoder.DecodeBase64Unicode("ewAwAH0AOgAgAHsAMQB9AAoACgB7ADIAfQAKAAoAewAzAH0A"), new object[] { FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), codeText, FindText(StringDecoder.DecodeBase64Unicode("")), GetProblemText(problem) })
				: FormatMessageWithArgs(StringDecoder.DecodeBase64Unicode("ewAwAH0AOgAgAHsAMQB9AAoACgB7ADIAfQA="), FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), codeText, FindText(StringDecoder.DecodeBase64Unicode(""))));
			// The replacement runs after formatting, so it also applies to text taken from the
			// description.
			message = (string)ReplaceText(message, StringDecoder.DecodeBase64Unicode("XABuAA=="), StringDecoder.DecodeBase64Unicode("CgA="));
			ShowMessageBox(message, caption, MessageBoxButton.OK, image);
		}

		/// <summary>
		/// Ermittelt und zeigt die hinterlegte Beschreibung eines Fehlercodes einer OperationException als Nachricht an.
		/// Dabei wird der Typ des Fehlers bestimmt und eine entsprechende Nachricht angezeigt.
		/// </summary>
		/// <param name="problem">Die aufgetretene Ausnahme.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowOperationError(OperationException problem)
		{
			// This uses the same masking rule as ShowProblemDialog. Code is read again through
			// GetErrorCode each time it is needed.
			long maskedCode = GetErrorCode(problem) & 0xFFFFFF00L;
			ProblemDescription description = (ProblemDescription)FindProblem((maskedCode == 67328L) ? maskedCode : GetErrorCode(problem));
			string caption = string.Empty;
			MessageBoxImage image = MessageBoxImage.None;
			switch (GetProblemType(description))
			{
			case ProblemDescription._ProblemType.Error:
				caption = (string)FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA=="));
				image = MessageBoxImage.Hand;
				break;
			case ProblemDescription._ProblemType.Warning:
				caption = (string)FindText(StringDecoder.DecodeBase64Unicode(""));
				image = MessageBoxImage.Exclamation;
				break;
			default:
				caption = (string)FindText(StringDecoder.DecodeBase64Unicode("SQBuAGYAbwByAG0AYQB0AGkAbwBuAA=="));
				image = MessageBoxImage.Asterisk;
				break;
			}
			// Argument 0 is the exception object, which string.Format renders through its
			// ToString. The code is passed as a long rather than as preformatted text.
			string message = (string)(IsDifferent(GetProblemText(description), string.Empty)
				? FormatMessage(StringDecoder.DecodeBase64Unicode("ewAwAH0ACgAKAHsAMQB9ADoAIAB7ADIAOgBYADgAfQAKAAoAewAzAH0ACgAKAHsANAB9AA=="), new object[] { problem, FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), GetErrorCode(problem), FindText(StringDecoder.DecodeBase64Unicode("")), GetProblemText(description) })
				: FormatMessage(StringDecoder.DecodeBase64Unicode("ewAwAH0ACgAKAHsAMQB9ADoAIAB7ADIAOgBYADgAfQAKAAoAewAzAH0A"), new object[] { problem, FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), GetErrorCode(problem), FindText(StringDecoder.DecodeBase64Unicode("")) }));
			message = (string)ReplaceText(message, StringDecoder.DecodeBase64Unicode("XABuAA=="), StringDecoder.DecodeBase64Unicode("CgA="));
			ShowMessageBox(message, caption, MessageBoxButton.OK, image);
		}

		/// <summary>
		/// Shows the description of an error code, as ShowProblemDialog; a code without a
		/// description shows the caller's own text of the failure instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowProblemMessage(long code, string message)
		{
			// The lookup here uses the unmasked code. So a code like 67329, when it has no text of
			// its own, shows the caller's message even if 67328 has a description.
			if (IsDifferent(GetProblemText(FindProblem(code)), string.Empty))
			{
				ShowProblemDialog(code);
				return;
			}
			// The fallback always uses the Hand icon, whatever the problem type would be.
			ShowMessageBox(message, FindText(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), MessageBoxButton.OK, MessageBoxImage.Hand);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowProblem(long code)
		{
			ShowProblemDialog(code);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FindProblem(long code)
		{
			return Localizer.Find(code);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ProblemDescription._ProblemType GetProblemType(object problem)
		{
			return ((ProblemDescription)problem).ProblemType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FindText(object key)
		{
			return Localizer.Find((string)key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProblemText(object problem)
		{
			return ((ProblemDescription)problem).Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDifferent(object first, object second)
		{
			// Both sides are cast to string, so the string operator compares by value and not by
			// reference.
			return (string)first != (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatMessageWithArgs(object format, object arg0, object arg1, object arg2)
		{
			return string.Format((string)format, arg0, arg1, arg2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatMessage(object format, object args)
		{
			// The args object must really be an object array; any other type fails the cast with
			// an InvalidCastException.
			return string.Format((string)format, (object[])args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object text, object oldValue, object newValue)
		{
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static MessageBoxResult ShowMessageBox(object text, object caption, MessageBoxButton button, MessageBoxImage image)
		{
			// The result of the dialog is returned, but no caller in this class uses it.
			return MessageBox.Show((string)text, (string)caption, button, image);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetErrorCode(object exception)
		{
			return ((OperationException)exception).Code;
		}
	}

}
