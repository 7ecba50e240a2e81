using Xunit;

// The main-window tests share Application.OpenForms, Application.Idle and the user's settings:
// the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
