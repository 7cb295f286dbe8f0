/*
 * Shows a panel pushed to a fixed local depth. The close button, the middle button and a click
 * listener on the middle object all lead back through ClickBack.
 */
using UnityEngine;
public class SpriteRoadView :EasyBaseView<SpriteRoadController> {
	//游戏人物初始坐标
	private const int pos_z = -150;
    public GameObject obj_middle;
	public override void InitView(){
		//使生成游戏人物坐标
		Vector3 p = this.transform.localPosition;
		p.z = pos_z;
		this.transform.localPosition = p;
		AddUIEventListener();
	}
    public void OnClickCloseButton()
    {
        ClickBack();
    }
    public void OnClickButtonMiddle()
    {
        ClickBack();
    }


	public void AddUIEventListener(){
        obj_middle.AddComponent<UIEventListener>();
        // Assigning onClick replaces any handler already on the listener, so a click on the middle
        // object runs only CloseCurPanel.
        UIEventListener.Get(obj_middle).onClick = CloseCurPanel;
	}
	
	public void CloseCurPanel(GameObject go){
		ClickBack();
	}
}
