/*
 * Shows a bag model that plays its open animation and then hides again. Awake builds the bag and
 * hides it, Open shows it and plays the animation, and reset returns it to its start pose and
 * hides it.
 */
using UnityEngine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class BagAnimation : ZENMERIAComponent
    {
        private ZalrotorAnimator bag;

        public void Awake()
        {
			bag = AddGameObject(transform, "Bag" , MonkeyAssetController.ME, "Bag").gameObject.AddComponent<ZalrotorAnimator>();
            GameObjectUtils.AddShadersToObject(bag.transform, true);
			bag.Initiate(MonkeyAssetController.ME.GetAsset<RuntimeAnimatorController>("BagAnimaController"), null);

            reset();
        }

        public void reset()
        {
            bag.transform.localPosition = new Vector3(0, -2.5f, -0.5f);
            bag.transform.localRotation = Quaternion.Euler(new Vector3(-10, -30f, 10f));
            bag.gameObject.SetActive(false);
        }

		public void Open()
        {
            bag.gameObject.SetActive(true);
            bag.Play("Open");
            // Invoke calls reset by name, so renaming that method would silently stop the bag from
            // hiding.
            Invoke("reset", 2.5f); //Tempo para esconder a bag depois que ela abrir e a moeda sair do bau
        }
 
    }
}
