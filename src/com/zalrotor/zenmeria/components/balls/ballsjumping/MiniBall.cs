/*
 * Makes a ball hop under physics. Awake gives it a Rigidbody of mass 1.5, StartForce calls
 * UpdateForce repeatedly at a random interval between 0.4 and 0.8 seconds, and StopJumping cancels
 * that schedule. Each tick kicks the ball only while it lies low and central, and puts it back
 * near the origin once it falls below -5.
 */
using com.zalrotor.airong.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.balls.ballsjumping {
    public class MiniBall: ZENMERIAComponent {
        Rigidbody body;

        private void Awake() {
            body = gameObject.AddComponent<Rigidbody>();
            body.mass = 1.5f;
        }

        public void StartForce() {
            body = GetComponent<Rigidbody>();
            float invokeTime = RandomUtils.generateRandomInRange(0.4f, 0.8f);
            // The schedule is keyed by method name, so renaming UpdateForce breaks both this call
            // and CancelInvoke.
            InvokeRepeating("UpdateForce", invokeTime, invokeTime);
        }

        public void StopJumping() {
            CancelInvoke("UpdateForce");
        }

        public void UpdateForce() {
            AddForce(body);
        }

        private void AddForce(Rigidbody current) {
            // A ball at local (0.1, -0.2) is kicked; one at (0.35, -0.2), or anywhere above y 0,
            // is not.
            if (current.transform.localPosition.y < 0 && current.transform.localPosition.x < 0.3f && current.transform.localPosition.x > -0.3f) {
                // generate random position
                Vector3 waypoint = GenerateWayPoint(current);
                // add force on the waypoint generated
                current.AddForce(waypoint, ForceMode.Impulse);
            }

            if(current.transform.localPosition.y < -5) {
                current.transform.localPosition = new Vector3(0, 0.2f, 0.1f);
                current.AddForce(Vector3.zero, ForceMode.Impulse);
            }
        }

        public Vector3 GenerateWayPoint(Rigidbody current) {
            // y is never negative, so every impulse pushes up or sideways.
            float x = RandomUtils.generateRandomInRange(-10, 10);
            float y = RandomUtils.generateRandomInRange(0, 10);
            float z = RandomUtils.generateRandomInRange(-10, 10);
            var point = new Vector3(x, y, z);
            return point;
        }
    }
}
