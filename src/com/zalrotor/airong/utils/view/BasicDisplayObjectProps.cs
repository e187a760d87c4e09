/*
 * A value type holding a UI object's position, scale, rotation and alpha. It is bound to the
 * object's RectTransform and CanvasGroup, so setters push changed values onto those components.
 * Values made by the + and - operators have no components and are plain numbers, which lets the
 * tween plugin do arithmetic without touching the scene. Copies of a bound value share the same
 * component references but keep separate cached fields.
 */
using UnityEngine;
using System;
using com.zalrotor.airong.error;

namespace com.zalrotor.airong.utils.view
{
    public struct BasicDisplayObjectProps
    {
        private readonly RectTransform rt;
        private readonly CanvasGroup cg;

        public Vector3 position
        {
            get { return positionn; }
            set
            {
                // Vector3 equality in Unity is approximate, so near-identical values are skipped.
                // anchoredPosition is a Vector2, so z is dropped on the way out.
                if (positionn == value) return;
                positionn = value;
                if (rt != null)
                    rt.anchoredPosition = positionn;
            }
        }
        private Vector3 positionn;

        public Vector3 scale
        {
            get { return scalee; }
            set
            {
                if (scalee == value) return;
                scalee = value;
                if (rt != null)
                    rt.localScale = scalee;
            }
        }
        private Vector3 scalee;

        public Vector3 rotation
        {
            get { return rotationn; }
            set
            {
                if (rotationn == value) return;
                rotationn = value;
                if (rt != null)
                    rt.localEulerAngles = rotationn;
            }
        }
        private Vector3 rotationn;

        public float alpha
        {
            get { return alphaa; }
            set
            {
                // Changes smaller than 0.01 are ignored. For example, 0.5 to 0.505 does nothing,
                // and on a detached value a sum below 0.01 stays at 0.
                if (Math.Abs(alphaa - value) < Statics.FLOAT_TOLERANCE) return;
                alphaa = value;
                if (cg != null)
                    cg.alpha = alphaa;
            }
        }
        private float alphaa;

        public BasicDisplayObjectProps(GameObject go) : this()
        {
            // Throws when the object has no RectTransform. It also adds a CanvasGroup if there is
            // none, so alpha always has a target.
            rt = go.GetComponent<RectTransform>();//always need to have a RectTransform on basicdisplayobject
            if (rt == null)
                throw new ZalrotorException();
            positionn = rt.anchoredPosition;//we use position anchor 2D
            scalee = rt.localScale;
            rotationn = rt.localEulerAngles;
            cg = go.GetComponent<CanvasGroup>();//add a canvasgroup always to cotrol the alpha
            if (cg == null) cg = go.AddComponent<CanvasGroup>() as CanvasGroup;
            alphaa = cg.alpha;
        }

        public static BasicDisplayObjectProps operator +(BasicDisplayObjectProps b1, BasicDisplayObjectProps b2)
        {
            // Starts from a detached default value and goes through the property setters, so the
            // alpha tolerance applies to the result as well.
            return new BasicDisplayObjectProps { position = b1.position + b2.position, scale = b1.scale + b2.scale, rotation = b1.rotation + b2.rotation, alpha = b1.alpha + b2.alpha };
        }

        public static BasicDisplayObjectProps operator -(BasicDisplayObjectProps b1, BasicDisplayObjectProps b2)
        {
            return new BasicDisplayObjectProps { position = b1.position - b2.position, scale = b1.scale - b2.scale, rotation = b1.rotation - b2.rotation, alpha = b1.alpha - b2.alpha };
        }

        public override string ToString()
        {
            return "[position: " + position + ", scale: " + scale + ", rotation: " + rotation + ", alpha: " + alpha + "]";
        }
    }
}
