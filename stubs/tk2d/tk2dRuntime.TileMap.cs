// Stand-in for 2D Toolkit's tk2dRuntime.TileMap namespace: imported by the game, nothing from it is used.
namespace tk2dRuntime.TileMap { internal class __NamespaceOnly { } }
