// Stand-in for the DarkTonic MasterAudio asset: the code imports its namespace and calls nothing of it,
// so it holds one marker type (an empty namespace does not exist in a referenced assembly).
namespace DarkTonic.MasterAudio
{
    public static class MasterAudioMarker { }
}
