/*
 * Abstract base for hello requests: it holds one game and writes it as the only serialized object.
 */
using AMF;
using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.domain.games {
public abstract class GameHello: RequestDto {
    internal readonly ZENMERIAGamee game;
    protected GameHello(ZENMERIAGamee game) {
        this.game = game;
    }
    public override void WriteExternal(IDataOutput output) {
        output.WriteObject(game);
    }
}
}
