// Namespaces of the game that the files only import: declared empty.
namespace App.Model
{
}

namespace Assets.Scripts.View.RoomEditor
{
}

namespace Assets.Scripts.PathfindingAndGraphs
{
}

namespace Assets.Scripts.Controllers.SmartFox
{
}

namespace Assets.Scripts.Controllers.Gui.PostEffects
{
}
