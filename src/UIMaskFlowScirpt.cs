/*
 * Runs one deferred init for a controller, then fades out and removes the transition mask.
 * InitView schedules DoNextMoudle for the next frame, and BeforDoinit's callback fades the mask
 * over one second before destroying it and this component.
 */
using UnityEngine;

public class UIMaskFlowScirpt : MonoBehaviour {
	
	private BaseController controller;
	private GameObject goUIMask;
	
	public void InitView(BaseController controller)
	{
		this.controller = controller;
		gameObject.AddComponent<NextFrameEvent>().InitView(DoNextMoudle);
	}
	
	private void DoNextMoudle()
	{
		controller.BeforDoinit(DoinitFinishBack);
	}
	
	private void DoinitFinishBack()
	{
		GameObject goMask = GetUIMask();
		if(goMask != null)
		{
	        TweenAlpha ta =TweenAlpha.Begin(goMask, 1f, 0);
			ta.AddOnFinished(DoinitFinishBackBack);
		}
	}
	
	private void DoinitFinishBackBack()
	{
		Destroy(goUIMask);
		Destroy(this);
	}
	
	private GameObject GetUIMask()
	{
		if(goUIMask == null)
		{
			// With no mask path set nothing fades, so neither the mask nor this component is
			// destroyed.
			if(string.IsNullOrEmpty(UIManager.instance.maskPath))
			{
				Log.i("没有设置过渡蒙版路径");
				return null;
			}
			goUIMask = UIManager.instance.ShowPanel(UIManager.instance.maskPath);
		}
		
		return goUIMask;
	}
}
