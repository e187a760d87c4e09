/*
 * Creates a JProfile for Platform.CANVAS and stores it in both ProfileGhost.ME and BaseProfile.ME;
 * whichever of this class and Profile is initialized last decides BaseProfile.ME.
 */
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using com.zalrotor.airong.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class ProfileGhost
    {
        public static readonly BaseProfile ME = BaseProfile.ME = new JProfile(Platform.CANVAS);
    }
}
