// The namespaces of the game's GUI library, which LoaderManager imports; nothing else of it is used.
namespace com.dravatro.GUI.Button
{
}
