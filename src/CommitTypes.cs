/*
 * Commit outcomes, where Accept is explicitly zero and therefore the enum's default value.
 */
namespace EvreRex.DataGrid {
public  enum CommitTypes
{
Accept=0,
Cancel
}
}
