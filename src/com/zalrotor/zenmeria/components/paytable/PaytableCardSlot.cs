/*
 * Holds one grid cell's Image, fetched by Initiate, and the isMissing flag that PaytableCard
 * checks first when repainting.
 */
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.components.paytable
{
    public class PaytableCardSlot : ZENMERIAComponent
    {
        public Image currentImage;

        /// <summary>
        /// Inicializando o slot
        /// </summary>
        public void Initiate()
        {
            currentImage = GetComponent<Image>();
        }

        public bool isMissing = false;
    }
}
