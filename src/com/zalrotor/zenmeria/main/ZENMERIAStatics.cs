/*
 * Holds the studio, support and fan-page link constants and the POWERS_TO_COINS factor of 20 for
 * use elsewhere in the client.
 */
namespace com.zalrotor.zenmeria.main {
  public abstract class ZENMERIAStatics {
    public const string STUDIO_URL = "https://bingo-studio.example";
    public const string SUPPORT_URL = "http://bingo-studio.example/support.html";
    public const string ZENMERIA_FANPAGE_BROWSER_URL = "https://www.facebook.com/BingoStudioFanPage/";
    public const string ZENMERIA_FANPAGE_FB_URL = "fb://BingoStudioFanPage/";

    public const int POWERS_TO_COINS = 20;
  }
}
