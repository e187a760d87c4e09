/*
 * Holds a jackpot winner's user, the value won and how long ago the win happened, counted from the
 * moment the reply was read.
 */
using AMF;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.jackpots {
public class JackpotWinner: ReplyDto {
    public UserInfo uinfo;
    public float value;
    private int secondsAgo;
    private System.DateTime timestamp;
    public int minutesAgo() {
        // Seconds are converted to minutes: 120 seconds plus 3 local minutes since reading gives
        // 5.
        return (int) ((System.DateTime.Now - timestamp).TotalMinutes + (secondsAgo * 1000L / 60000d));
    }
    public override void ReadExternal(IDataInput input) {
        uinfo = (UserInfo) input.ReadObject();
        value = input.ReadFloat();
        secondsAgo = input.ReadInt();
        timestamp = System.DateTime.Now;
    }
}
}
