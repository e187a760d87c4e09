/*
 * Wraps the Text on the same object, setting it in Awake to wrap horizontally, truncate vertically
 * and shrink to fit down to size 20, and exposes text, font size, colour, line spacing and a
 * shadow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.domain.ui.d2 {
    public class ZalrotorText : ZalrotorComponent {

        public Text currentText;

        void Awake() {
            this.configureText();
        }

        private void configureText() {

            this.currentText = GetComponent <Text>();
            this.currentText.horizontalOverflow = HorizontalWrapMode.Wrap;
            this.currentText.verticalOverflow = VerticalWrapMode.Truncate;

            this.currentText.resizeTextForBestFit = true;
            this.currentText.resizeTextMinSize = 20;
        }

        public string text {
            get { return this.currentText.text; }
            set {
                // Setting text before Awake has run configures the Text first, so early
                // assignments still take effect.
                if (null == this.currentText) configureText();
                if (this.currentText != null) this.currentText.text = value;
            }
        }

        public float lineSpacing {
            set { this.currentText.lineSpacing = value; }
        }
        
        public int fontSize {
            set{ 
                this.currentText.fontSize = value;
                // The requested size is also the best-fit maximum, so text shrinks from it down to
                // 20 as needed.
                this.currentText.resizeTextMaxSize = value;
            }
        }

        public Color color {
            get { return this.currentText.color; }
            set { this.currentText.color = value; }
        }

        public void setShadow(Vector2 distance, Color cor) {
            // Each call adds another Shadow component rather than changing an existing one.
            Shadow sdow = this.transform.gameObject.AddComponent <Shadow>();

            sdow.effectDistance = distance;
            sdow.effectColor = cor;
        }
    }
}
