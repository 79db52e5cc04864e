// Stand-in for the Office command-bar interfaces (Microsoft.Office.Core), which no served package holds:
// only the members that the add-in calls. The host in stubs/VisualStudio implements them.
namespace Microsoft.Office.Core
{
	public interface _CommandBars
	{
		CommandBar this[object Index] { get; }
	}

	public interface CommandBar
	{
	}
}
