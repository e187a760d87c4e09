/*
 * Groups a draw, a cloud GameObject, a position, a card slot and a delay into one object that can
 * be passed as a single argument. The constructor stores each parameter unchanged in the field of
 * the same name.
 */
using com.zalrotor.zenmeria.siri.components.card;
using com.zalrotor.zenmeria.siri.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.powerup
{
    public class CloudArgs
    {
        public SiriDraw draw;
        public GameObject cloud;
        public Vector3 pos;
        public SiriCarddSlot slot;

        public float delay;

        public CloudArgs(SiriDraw draw, GameObject cloud, Vector3 pos, SiriCarddSlot slot, float delay)
        {
            this.draw = draw;
            this.cloud = cloud;
            this.pos = pos;
            this.slot = slot;
            this.delay = delay;
        }
    }
}
