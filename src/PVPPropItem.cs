/*
 * One selectable search-tool entry in the PVP search screen. OnClick keeps a single selection by
 * clearing the previously chosen entry through the screen's currProp before marking itself.
 */
using UnityEngine;

public class PVPPropItem : MonoBehaviour
{
    public UISprite propIco;
    public UISprite selected;
    public PVPSearchView searchView;
    public ItemBase ib;
    /// <summary>
    /// Selection state is simply whether the highlight sprite's GameObject is active.
    /// </summary>
    public bool Selected {
        get { return selected.gameObject.active; }
        set { selected.gameObject.SetActive(value); }
    }
    public void Init(ItemBase ib, PVPSearchView searchView)
    {
        this.searchView = searchView;
        this.ib = ib;
        this.propIco.name = ib.id.ToString();
        // Uses a sprite named after the item id if the atlas has it, otherwise a sprite named "1".
        propIco.spriteName = GameTool.ExistenceSprite(propIco, ib.id.ToString()) ? ib.id.ToString() : "1";
    }
    public void OnClick()
    {
        if (searchView.currProp != null)
        { 
            searchView.currProp.Selected = false; 
        }
        searchView.currProp = this;
        searchView.currProp.Selected = true;
    }
}
