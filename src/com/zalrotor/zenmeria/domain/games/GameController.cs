/*
 * Sends one game hello at a time to the engine and handles the GameWelcome reply: it stores the
 * session id and notifies the main class about the requested game.
 */
using AMF;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.remoting;

namespace com.zalrotor.zenmeria.domain.games {
public class GameController: RemoteCommand {
    private GameHello hello;
    public static GameController ME = new GameController();

    private GameController() {}

    public ZENMERIAGamee game {get {
        if (DomainContext.ME.validationMode) {
            return DomainContext.ME.validationGame as ZENMERIAGamee;
        } else {
            // Outside validation mode, the result is null when there is no navigator or when the
            // primary screen's game is not a ZENMERIAGamee.
            return NavigatorServices.MEE?.Primary.Gamee as ZENMERIAGamee;
        }
    }}

    public void request(GameHello hello) {
        // Only one request may be pending; calling this again before the welcome arrives throws.
        if (this.hello != null) { throw new ZalrotorException(); }

        this.hello = hello;
        EngineDataSource.ME.Send(hello);
    }

    public void Execute(Dto dto) {
        if (dto is GameWelcome) {
            GameWelcome reply = (GameWelcome) dto;
            PlayerInfo.ME.gameSessionId = reply.gameSessionId;
            ZENMERIAMain.ME.notifyGameWelcome(hello.game);
            hello = null;
            return;
        }
        // Any reply other than GameWelcome throws.
        throw new ZalrotorException();
    }
}
}
