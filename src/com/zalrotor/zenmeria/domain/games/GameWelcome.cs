/*
 * Server reply that carries the game session id as a string, which is parsed into a long.
 */
using AMF;
using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.domain.games {
public class GameWelcome: ReplyDto {
    public long gameSessionId;
    public override void ReadExternal(IDataInput input) {
        gameSessionId = long.Parse((string) input.ReadObject());
    }
}
}
