using Xunit;

// The facades keep their customer access in static fields, and WinForms' Application.DoEvents
// (the downloads' wait loops) is not safe from several threads under Mono: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
