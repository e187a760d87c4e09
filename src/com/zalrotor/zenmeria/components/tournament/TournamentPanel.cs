/*
 * Fills a tournament panel from its child objects. Awake attaches image wrappers to the Background
 * and Coin children and text wrappers to LabelPrize, LabelPosition and LabelTime.
 * UpdateTourneyPanel then writes fixed prize, rank and time strings into those labels, so it needs
 * Awake to have run first or the labels are null and it throws.
 */
using UnityEngine;

using com.zalrotor.domain.ui.d2;

namespace com.zalrotor.zenmeria.components.tournament
{
    public class TournamentPanel : MonoBehaviour
    {
        ZalrotorImage bgTrophy;
        ZalrotorImage coin;
        ZalrotorText labelPrize, labelPosition, labelTime;

        void Awake()
        {
            bgTrophy = transform.FindChild("Background").gameObject.AddComponent<ZalrotorImage>();
            coin = transform.FindChild("Coin").gameObject.AddComponent<ZalrotorImage>();

            labelPrize = transform.FindChild("LabelPrize").gameObject.AddComponent<ZalrotorText>();
            labelPosition = transform.FindChild("LabelPosition").gameObject.AddComponent<ZalrotorText>();
            labelTime = transform.FindChild("LabelTime").gameObject.AddComponent<ZalrotorText>();
        }

        public void UpdateTourneyPanel()
        {
            labelPrize.text = "100";
            labelPosition.text = "#20";
            labelTime.text = "00:10:50";
        }
    }
}
