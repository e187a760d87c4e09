/*
 * Animated loading screen. Awake clones the "Texture" child into a 5 by 5 grid under a new
 * BgHolder, with one holder object per row, then hides the template. Update slides every row down
 * and left each frame and sends a row back to the top once it passes MIN_Y_POS, so the tiles
 * scroll endlessly. LoadValueChanged sizes the "Fill" bar to the reported progress; it is ignored
 * until Awake sets initiated, and Update indexes the five rows that Awake builds.
 */
using System.Collections.Generic;
using com.zalrotor.airong;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.navigation;
using UnityEngine;
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.asset {
	public class GameLoader: LoaderScreenController {
		private readonly int INIT_X_POS = -260;
		private readonly int INIT_Y_POS = 700;
		private readonly int MAX_COLLUMNS_NUM = 5;
		private readonly int MAX_ROWS_NUM = 5;
		private readonly int VERTICAL_PADDING = 280;
		private readonly int HORIZONTAL_PADDING = 250;
		private readonly int RANDOM_PADDING_X = 50;
		private readonly int RANDOM_PADDING_Y = 80;
		/// <summary>
		/// Per-frame drift in local units, applied in Update without Time.deltaTime, so the scroll
		/// speed follows the frame rate.
		/// </summary>
		private readonly float SPEED_X = 0.7f;
		private readonly float SPEED_Y = 1.2f;
		private readonly int MIN_Y_POS = -700;

		private const int WIDTH = 863;
		private const int HEIGHT = 20;

		private GameObject mBgHolder;
		private List<GameObject> mTextureRows;
		private GameObject loadBar;
		private RectTransform upperBar;
		private bool initiated;

		void Awake() {
			GameObject Texture = gameObject.transform.FindChild("Texture").gameObject;
			mBgHolder = new GameObject {name = "BgHolder"};

			mBgHolder.transform.SetParent(gameObject.transform);
			mBgHolder.transform.localPosition = Statics.VECTOR3_ZERO;
			mBgHolder.transform.localScale = Statics.VECTOR3_ONE;
			// mBgHolder is now the last child; moving it to childCount-3 leaves the two children
			// that were last before it after it in sibling order.
			mBgHolder.transform.SetSiblingIndex(transform.childCount-3);

			int i = 0, rowIndex = -1;
			int init_y = INIT_Y_POS, init_x = INIT_X_POS;

			mTextureRows = new List<GameObject>(MAX_ROWS_NUM);
			
			for (; i < MAX_ROWS_NUM * MAX_COLLUMNS_NUM; i++) {
				// Every fifth tile opens a new row holder; rows sit at y 700, 420, 140, -140 and
				// -420 and share x -260.
				if((i%MAX_COLLUMNS_NUM) == 0){
					GameObject rowHolder = new GameObject {name = "TextureRow"};
					rowHolder.transform.SetParent(mBgHolder.transform);
					rowHolder.transform.localScale = Statics.VECTOR3_ONE;
					mTextureRows.Add(rowHolder);

					rowIndex++;

					rowHolder.transform.localPosition = new Vector3(INIT_X_POS, INIT_Y_POS - (VERTICAL_PADDING * rowIndex), 0);
				}

				GameObject textureInstance = Instantiate(Texture);
				textureInstance.transform.SetParent(mTextureRows[rowIndex].transform);

				RectTransform tempRect = textureInstance.GetComponent<RectTransform>();
				tempRect.localScale = Statics.VECTOR3_ONE;

				// Within a row, tiles go at x 0, 250, 500, 750 and 1000, each jittered by up to 50
				// in x and given a random y of up to 80 either side of the row.
				if(i % MAX_COLLUMNS_NUM == 0) {
					init_y -= VERTICAL_PADDING;
					init_x = 0;
				}
				else {
					init_x += HORIZONTAL_PADDING;
				}
				tempRect.localPosition = new Vector3(init_x + RandomUtils.generateRandomInRange(-RANDOM_PADDING_X, RANDOM_PADDING_X), RandomUtils.generateRandomInRange(-RANDOM_PADDING_Y, RANDOM_PADDING_Y), 0);
			}

			Texture.SetActive(false);

			loadBar = transform.Find("LoadBar").gameObject;
			upperBar = loadBar.transform.Find("Fill").GetComponent<RectTransform>();

			loadBar.SetActive(false);
			initiated = true;
		}

		/// <summary>
		/// Fill width is 863 times value, so 0.5 gives a 431.5 by 20 bar; values within 0.01 of 1
		/// hide the bar again.
		/// </summary>
		public override void LoadValueChanged(float value) {
			if (!initiated) return;
			loadBar?.SetActive(true);
			if(upperBar!=null)
			    upperBar.sizeDelta = new Vector2(WIDTH * value, HEIGHT);

		    if (Mathf.Abs(value - 1) < 0.01)
		        loadBar?.SetActive(false);
		}

		public void Update() {
			for(int i =0 ; i < MAX_ROWS_NUM; i++) {
				GameObject currentRow = mTextureRows[i];
				Vector3 currentPos = currentRow.transform.localPosition;
				currentRow.transform.localPosition = new Vector3(currentPos.x - SPEED_X, currentPos.y - SPEED_Y, 0);
				// A row starting at -420 falls 1.2 a frame and wraps after about 234 frames.
				if(currentRow.transform.localPosition.y < MIN_Y_POS )
					currentRow.transform.localPosition = new Vector3(INIT_X_POS, INIT_Y_POS, 0);
			}
		}

		public void OnDestroy() {

		}
	}
}
