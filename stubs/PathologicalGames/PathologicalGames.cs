// Stand-in for the PathologicalGames (PoolManager) library: fuckyou.cs imports its namespace and
// uses nothing from it.
namespace PathologicalGames
{
}
