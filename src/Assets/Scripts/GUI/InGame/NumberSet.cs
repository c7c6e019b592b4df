using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    /// <summary>
    /// Two-digit sprite display for values below 100 in magnitude; a negative value shows its
    /// magnitude plus the under-par labels.
    /// </summary>
    public class NumberSet : MonoBehaviour
    {
        public int DisplayedNumber { get; private set; }
        public UISprite LeftSprite;
        public UISprite RightSprite;
        public UISprite XSprite;
        public GameObject UnderParLabels;

        internal void OnEnable()
        {
            // -1 forces the next ChangeNumber to redraw even when the value is 0.
            DisplayedNumber = -1;
        }

        public void ChangeNumber(int number)
        {
            // Values outside -99..99 are ignored and the old display stays.
            if (number != DisplayedNumber && number > -100 && number < 100)
            {
                // DisplayedNumber holds the magnitude, so -5 and 5 compare equal and switching
                // sign alone does not redraw the under-par labels.
                DisplayedNumber = Mathf.Abs(number);
                if (DisplayedNumber < 10)
                {
                    LeftSprite.gameObject.SetActive(true);
                    RightSprite.gameObject.SetActive(false);
                    XSprite.gameObject.SetActive(true);
                    LeftSprite.spriteName = DisplayedNumber + string.Empty;
                }
                else
                {
                    LeftSprite.gameObject.SetActive(true);
                    RightSprite.gameObject.SetActive(true);
                    XSprite.gameObject.SetActive(false);
                    string numberStr = DisplayedNumber + string.Empty;
                    // For example 42 becomes the sprites "4" and "2".
                    LeftSprite.spriteName = numberStr[0] + string.Empty;
                    RightSprite.spriteName = numberStr[1] + string.Empty;
                }

                UnderParLabels.SetActive(number < 0);
            }
        }
    }
}
