// STAND-IN. The product keeps its own strings in a hidden table, reached through
// ResourceStrings.GetString(<number>). That table is not part of this code and is not decoded
// here: every number gives an empty string.
namespace EvreRex.DataGrid
{
	internal static class ResourceStrings
	{
		internal static string GetString(int id)
		{
			return string.Empty;
		}
	}
}
