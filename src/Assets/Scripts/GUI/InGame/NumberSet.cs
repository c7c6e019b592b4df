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
            // A value no call can pass forces the next ChangeNumber to redraw whatever the value.
            DisplayedNumber = int.MinValue;
        }

        public void ChangeNumber(int number)
        {
            // Values outside -99..99 are ignored and the old display stays.
            if ((number != DisplayedNumber || UnderParLabels.activeSelf) && number > -100 && number < 100)
            {
                // DisplayedNumber holds the magnitude, so -5 and 5 compare equal; the under-par
                // labels still shown force the redraw that hides them.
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
