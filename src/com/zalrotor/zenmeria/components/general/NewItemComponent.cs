/*
 * Shows a localized "new" text label under a given parent transform while the item is enabled and
 * its flag is still marked recent in FlagsController, and removes the label otherwise.
 * StartControl stores the flag and the label's placement and runs Verify. Assigning true to
 * itemEnable runs Verify again. SetUsed consumes the recent state and removes the label.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
namespace com.zalrotor.zenmeria.components.general
{
    public class NewItemComponent : ZENMERIAComponent
    {
        /// <summary>
        /// Set to true by DrawLabel, and set back to false only when RemoveLabel actually destroys
        /// a label.
        /// </summary>
        public bool onLabel { get; private set; }
        int myFlag;
        Transform parentItem;
        Vector3 posItem;
        Vector3 rotationItem;
        Vector3 scaleItem;
        ZalrotorText label;
        private bool enable;
        /// <summary>
        /// Only assigning true re-runs Verify; assigning false just stores the value and leaves any
        /// drawn label in place.
        /// </summary>
        public bool itemEnable
        {
            get { return enable; }
            set
            {
                enable = value;
                if (enable) Verify();
            }
        }

        /// <summary>
        /// Verify reads myFlag and the placement fields, so before this runs they hold their
        /// defaults: flag 0, a null parent and zero vectors.
        /// </summary>
        public void StartControl(int flag, Transform parent, Vector3 pos, Vector3 rotation, Vector3 scale)
        {
            myFlag = flag;
            parentItem = parent;
            posItem = pos;
            rotationItem = rotation;
            scaleItem = scale;

            Verify();
        }
        void Verify()
        {
            // isRecent checks that the flag exists before asking whether it is recent, so an
            // unknown flag counts as not recent.
            if (itemEnable && isRecent)
                DrawLabel();
            else
                RemoveLabel();

        }

        /// <summary>
        /// An unknown flag only logs a warning, and the label is left as it is.
        /// </summary>
        public void SetUsed()
        {
            if (!FlagsController.ME.contains(myFlag))
            {
                Utils.logWarning("FLAG NOT STARTED IN : " + this);
                return;
            }
            FlagsController.ME.consumeRecent(myFlag);
            RemoveLabel();

        }

        bool isRecent
        {
            get
            {
                return FlagsController.ME.contains(myFlag) && FlagsController.ME.isRecent(myFlag);
            }
        }

        void DrawLabel()
        {
            // AddComponent runs on the asset returned by GetAsset, and Instantiate on that
            // component clones its whole GameObject and returns the clone's ZalrotorText.
            label = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("NewItemLabel").AddComponent<ZalrotorText>());
            label.transform.SetParent(parentItem);
            label.transform.localPosition = posItem;
            label.transform.localScale = scaleItem;
            // Rotate applies the Euler angles relative to the rotation the label has after
            // parenting; it does not set an absolute rotation.
            label.transform.Rotate(rotationItem);
            label.text = Dictio.ME.Get("new").ToLower();
            onLabel = true;
        }
        void RemoveLabel()
        {
            // The early return keeps onLabel unchanged when no label exists.
            if (label == null) return;
            Destroy(label?.gameObject);
            onLabel = false;
        }
    }
}
