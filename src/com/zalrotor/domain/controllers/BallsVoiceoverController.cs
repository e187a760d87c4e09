/*
 * Maps a ball number from 1 to 75 to its locution key by column letter, 15 numbers each: 7 gives
 * "B7", 42 gives "N42" and 75 gives "O75". Any other number, zero included, throws
 * ZalrotorException.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.controllers {

    public class BallsVoiceoverController {
        
        public static string PlayBallVoice(int number) {            
            string locution = null;
            
            if (number > 0 && number <= 15) locution = "B" + number;
            if (number >= 16 && number <= 30) locution = "I" + number;
            if (number >= 31 && number <= 45) locution = "N" + number;
            if (number >= 46 && number <= 60) locution = "G" + number;
            if (number >= 61 && number <= 75) locution = "O" + number;

            if(locution == null) throw new ZalrotorException("UNKNOW NUMBER FOR LOCUTION : " + number);

            return locution;
        }
    }
}
