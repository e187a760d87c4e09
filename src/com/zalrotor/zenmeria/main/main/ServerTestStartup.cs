/*
 * Test behaviour for Unity that starts the main object under a skull-specific factory and asks
 * Facebook for a picture. It draws one on-screen button that plays a whole Siri round: start a
 * round, draw while drawing is allowed, then finish, printing the round after each step.
 */
using com.zalrotor.domain.domain.fb;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.zenmeria.skulls.main;
using UnityEngine;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.main.main {
    public class ServerTestStartup : MonoBehaviour {
        /// <summary>
        /// The initializer runs once when the component is built, so later changes to
        /// `SiriGameEngine.ME` are not seen.
        /// </summary>
        private SiriGameEngine engine { get; } = SiriGameEngine.ME;
        
        void OnGUI() {
            GUILayout.BeginVertical();

            if(GUILayout.Button("MonkeyRound")) {
                if (engine.newRound == null) SiriEngine.ME.initiate(); // enters Siri once the player is in
                engine.callNewRound();
                Utils.print(engine.round);
                // Draws until `canDraw` turns false, so `finishRound` only runs after the last
                // allowed draw.
                while (engine.canDraw) {
                    engine.draw();
                    Utils.print(engine.round);
                }
                engine.finishRound();
            }

            GUILayout.EndVertical();
        }

        // Use this for initialization
        void Start () {
            new GameObject("ZENMERIAMain").AddComponent<ZENMERIAMain>();
            ZENMERIAContext.ME.initiate(new SkullZENMERIAFactory());

            FBController.ME.retrievePicture(new FBController.PictureCallback(pictureCallback), "100000000000001", "large");
        }

        /// <summary>
        /// Puts the texture on the object named `Cube` only when one arrived; a null texture is
        /// ignored.
        /// </summary>
        private void pictureCallback(Texture2D txt, string id, string type) {
            if (txt != null)
                GameObject.Find("Cube").GetComponent<MeshRenderer>().material.mainTexture = txt;
        }
    }
}
