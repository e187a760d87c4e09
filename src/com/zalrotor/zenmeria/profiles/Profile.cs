/*
 * Creates a ZENMERIAProdProfile for Android and stores it both in Profile.ME and, through the
 * chained assignment, in BaseProfile.ME.
 */
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using com.zalrotor.airong.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class Profile
    {
        public static readonly BaseProfile ME = BaseProfile.ME = new ZENMERIAProdProfile(Platform.ANDROID);
    }
}
