// Stand-in for 2D Toolkit's clipped sprite (tk2dClippedSprite): a sprite of which only the part
// inside ClipRect (in 0..1 of the sprite's size) is shown.
using UnityEngine;

public partial class tk2dClippedSprite : tk2dSprite
{
    private Rect clipRect = new Rect(0f, 0f, 1f, 1f);

    public Rect ClipRect
    {
        get { return clipRect; }
        set { clipRect = value; }
    }
}
