/*
 * Shared constants: comparison tolerances, preset vectors, time and byte units, canvas layer
 * numbers and timeouts.
 */
using UnityEngine;

namespace com.zalrotor.airong.utils
{
	public abstract class Statics
	{
		/// <summary>
		/// The alpha setter of BasicDisplayObjectProps uses this tolerance to ignore changes
		/// smaller than 0.01.
		/// </summary>
		public const double FLOAT_TOLERANCE = 0.01;
		public const double FLOAT_TOLERANCE_TIME = 0.001;

        public static readonly Vector3 VECTOR3_ZERO = new Vector3(0, 0, 0);
        public static readonly Vector3 VECTOR3_ONE = new Vector3(1, 1, 1);

        public static readonly Vector2 VECTOR2_ZERO = new Vector2(0, 0);
        public static readonly Vector2 VECTOR2_ONE = new Vector2(1, 1);

        public const double SEED = 13.0;

		/// <summary>
		/// Time units are counted in milliseconds. For example, DAY = 1000 * 60 * 60 * 24 =
		/// 86,400,000.
		/// </summary>
		public const long MILLI = 1;
		public const long SECOND = 1000L;
		public const long MINUTE = SECOND * 60L;
		public const long HOUR = MINUTE * 60L;
		public const long DAY = HOUR * 24L;

		/// <summary>
		/// Byte sizes use powers of 1024, so MB = 1,048,576 and GB = 1,073,741,824.
		/// </summary>
		public const long KB = 1024L;
		public const long MB = KB * KB;
		public const long GB = KB * MB;

        public const int BACK_CANVAS_LAYER = 100;
        public const int BACK_CANVAS_OVER_LAYER = 110;

        public const int FRONT_CANVAS_LAYER = 120;
        public const int FRONT_CANVAS_OVER_LAYER = 130;

        public const int NETWORK_HEALTH_TIMEOUT = 20;
        public const int UCSS_TIMEOUT = 45;
    }
}
