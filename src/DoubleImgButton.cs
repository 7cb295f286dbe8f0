/*
 * Button with two sprites whose Showable setter swaps both sprite names between the enabled and
 * disabled pairs. The getter returns the last value set; it starts false, and the sprites stay
 * untouched until the first set.
 */
using UnityEngine;

public class DoubleImgButton : MonoBehaviour
{
    public UISprite bg;
    public UISprite text;
    private bool showable = false;
    public string enablebg = string.Empty, enableText = string.Empty;
    public string disableBg = string.Empty , disableText = string.Empty;

    public bool Showable {
        get {
            return showable;
        }
        set {
            if (value)
            {
                this.bg.spriteName = enablebg;
                this.text.spriteName = enableText;
            }
            else {
                this.bg.spriteName = disableBg;
                this.text.spriteName = disableText;
            }
            this.showable = value;
        }
    }
}
