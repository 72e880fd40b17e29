/*
 * Drives a filled Image as a bar, fetching and caching the Image on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomSlider : MonoBehaviour {
    private Image _img;
    private Image Img {
        get {
            if (!_img)
                _img = GetComponent<Image>();

            return _img;
        }
    }

    public void SetValue(float amount) {
        // Unity's Image clamps fillAmount to 0..1, so out-of-range values show an empty or full
        // bar.
        Img.fillAmount = amount;
    }
}
