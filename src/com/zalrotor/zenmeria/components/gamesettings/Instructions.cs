/*
 * Shows the extra end-of-game help only on the player's first login, and only once for each
 * instance, since showInstruction is cleared on the first call. The header is built as a child
 * object in Awake.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.components.card;

namespace com.zalrotor.zenmeria.components.gamesettings
{
	public abstract class Instructions : ZENMERIAComponent
	{
		public bool showInstruction = true;
		protected ZalrotorImage endbg;
		protected ZalrotorText endlabel;
		public InfoHeader infoHeader;

		protected virtual void Awake()
		{
			endbg = TransformChildAddComponent<ZalrotorImage>(this, "endbg");
			endlabel = TransformChildAddComponent<ZalrotorText>(this, "endlabel");

			infoHeader = AddGameObject (transform, "InfoHeader").
				AddComponent<InfoHeader> ();
		}

		public void ShowExtraInstructions(bool showEndHelp = true)
		{
			// showEndHelp only decides visibility; the one-time flag is cleared whatever its
			// value.
			if (PlayerInfo.ME.loginCount == 1 && showInstruction) {
				showInstruction = false;

				endbg.gameObject.SetActive (showEndHelp);
				endlabel.gameObject.SetActive (showEndHelp);
			}
		}

		public void HideExtraInstructions()
		{
			endbg.gameObject.SetActive (false);
			endlabel.gameObject.SetActive (false);
		}
	}
}
