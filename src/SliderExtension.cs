/*
 * Maps a 0–1 slider value to an x offset from -width to 0; with width 200, value 0.25 gives -150.
 */
using UnityEngine;

public class SliderExtension  {

   public static float UpdateSlider(float sliderValue ,Transform trans)
    {
        RectTransform rectTransform = trans.GetComponent<RectTransform>();
        float width = rectTransform.sizeDelta.x;
        Vector2 pos = rectTransform.anchoredPosition;

        return -width + width * sliderValue;
    }
}
