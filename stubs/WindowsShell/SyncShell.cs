// Stand-in for the Windows shell work of the sync module (Explorer's overlay icons and the
// Favourites shortcut of the sync folder): there is no Windows shell here.
namespace Sync
{
    public class RestartExplorer
    {
        public void RestartExplorerExe() { }
    }

    public class CreateFavouriteShortcut
    {
        public void Create(string userName) { }
    }
}
