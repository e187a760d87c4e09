/*
 * Detects device shakes by low-pass filtering the accelerometer each frame and calling the
 * overridable OnShake whenever the current reading strays from the smoothed value by at least the
 * threshold.
 */
using UnityEngine;

namespace com.zalrotor.domain.platforms
{
    public class NativeShake : MonoBehaviour
    {
        float accelerometerUpdateInterval = 1.0f / 60.0f;
        float lowPassKernelWidthInSeconds = 1.0f;
        float shakeDetectionThreshold = 2.0f;

        float lowPassFilterFactor;
        Vector3 lowPassValue = Vector3.zero;
        Vector3 acceleration;
        Vector3 deltaAcceleration;

        void Start()
        {
            // With 1/60 over 1 second the factor is about 0.0167, so the smoothed value moves that
            // fraction toward each new reading.
            lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
            // Squared once in Start so Update can compare with sqrMagnitude; 2.0 becomes 4.0.
            shakeDetectionThreshold *= shakeDetectionThreshold;
            lowPassValue = Input.acceleration;
        }

        void Update()
        {
            acceleration = Input.acceleration;
            lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
            deltaAcceleration = acceleration - lowPassValue;

            if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
            {
                OnShake();
            }
        }

        public virtual void OnShake()
        {

        }
    }
}
