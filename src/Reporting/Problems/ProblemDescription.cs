/*
 * Holds a problem's severity (Error, Warning or Information) and its text; only the constructor
 * sets them, so they stay fixed afterwards.
 */
namespace Reporting.Problems
{
    /// <summary>The kind and text of a problem that ProblemReporter shows.</summary>
    internal class ProblemDescription
    {
        internal enum _ProblemType
        {
            Error,
            Warning,
            Information
        }

        internal ProblemDescription(_ProblemType problemType, string text)
        {
            ProblemType = problemType;
            Text = text;
        }

        internal _ProblemType ProblemType { get; private set; }

        internal string Text { get; private set; }
    }
}
