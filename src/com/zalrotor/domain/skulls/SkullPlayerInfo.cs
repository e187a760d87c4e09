/*
 * PlayerInfo subtype adding no members of its own.
 */
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.domain.skulls {
    public class SkullPlayerInfo : PlayerInfo {

    }
}
