// Stand-in for the Stores payment library: MobUtils imports its namespace and calls nothing of it,
// so it holds one marker type (an empty namespace does not exist in a referenced assembly).
namespace Stores
{
    public static class StoresMarker { }
}
