// Stand-in for the tk2dRuntime.TileMap namespace (2D Toolkit tile maps): Hook.cs imports it and uses
// nothing from it, so it only has to exist.
namespace tk2dRuntime.TileMap
{
    public static class TileMapNamespace
    {
    }
}
