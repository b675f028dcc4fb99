// Stand-in for the EasyRoads3D road kit: GameMaster.cs names its namespace and calls nothing of it.
namespace EasyRoads3D
{
}
