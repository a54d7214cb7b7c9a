// Stand-in for libraries that the files only import: the namespaces, empty.
namespace DarkTonic.MasterAudio
{
}

namespace HutongGames.PlayMaker.Actions
{
}
