/*
 * Fills one lineup list entry for a player role from its config and wires NGUI events. A drag goes
 * to DragItem.StartMoveItem, and a click opens the role's info window unless the tutorial is
 * running. It takes camera and parent from MangPrefight.Instacne, which DragItem needs to place
 * and move the model.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreFightItem : DragItem
{
    public UISprite sprite_frame;

    public UISprite sprite_bg;

    public UISprite sprite_head;

    public UISprite sprite_join;

    public UISprite sprite_star;

    public UISprite sprite_class;

    public UILabel label_level;

    public UILabel label_name;

    public UITexture texture_icon;

    public bool isJoin;

    public int index = -1;

    public void Init(PlayerRole role, List<RoleConfig> roleCofig, bool isAddRole = false)
    {
        // If no config id matches, rc is null and the lines below throw a NullReferenceException.
        RoleConfig rc = roleCofig.Find((RoleConfig a) => { return a.id == role.roleId; });
        // The phase index becomes the digit after "_0", so an index of 2 gives "sheadframe_02".
        sprite_frame.spriteName = "sheadframe_0" + HeadIconItem.GetIndexByPhase(role.roleId, role.rebirth);
        sprite_bg.spriteName = "headframe_bg_0" + HeadIconItem.GetIndexByPhase(role.roleId, role.rebirth);
        sprite_star.spriteName = "element_" + rc.element;
        sprite_class.spriteName = "class_" + rc.roleClass;
        label_level.text = "Lv." + role.level.ToString();
        RoleId = role.roleId;
        label_name.text = rc.name;
        if (texture_icon != null)
            texture_icon.mainTextureLater = GameTool.GetTextureByItemId(role.roleId, true);
        UIEventListener.Get(gameObject).onDrag = StartMoveItem;
        UIEventListener.Get(gameObject).onClick = OnClickCurRole;
        // Stores the role id on the listener; OnClickCurRole reads it back with a cast to int.
        UIEventListener.Get(gameObject).parameter = role.roleId;
        // Without a MangPrefight instance, camera and parent keep whatever was already assigned.
        if (MangPrefight.Instacne != null)
        {
            camera = MangPrefight.Instacne.camera;
            parent = MangPrefight.Instacne.parent;
        }
    }

    public void OnClickCurRole(GameObject go)
    {
        // Role details cannot be opened during the tutorial, so clicks do not interrupt it.
        if (PreFightView.Instance.IsGuider)
            return;
        int roleId = (int)UIEventListener.Get(go).parameter;
        SingleRoleInfoController singleRoleInfoController = new SingleRoleInfoController();
        singleRoleInfoController.RoleId = roleId;
        singleRoleInfoController.isOtherPlayer = false;
        singleRoleInfoController.palyerRoleList = UserInstance.instance.playerExtra.fighters;
        UIManager.instance.NextMoudleForNewWin(singleRoleInfoController);
    }
}
