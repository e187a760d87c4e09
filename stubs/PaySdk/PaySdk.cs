// Stand-in for the PaySdk payment library: LobbyView imports its namespace and calls nothing of it,
// so it holds one marker type (an empty namespace does not exist in a referenced assembly).
namespace PaySdk
{
    public static class PaySdkMarker { }
}
