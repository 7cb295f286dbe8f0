/*
 * Helpers that point UI "add" textures at the shared panel backgrounds, and that preload those
 * backgrounds plus the current section's gate background.
 */
using UnityEngine;

public class RenderHelper
{
	/// <summary>
	/// Each root must have a child named "add" carrying a UITexture. The first three roots get
	/// general-panel, and the fourth gets general2-panel.
	/// </summary>
	public static void SetByGoldBg(Transform buyGoldRoot,Transform buyGoldRoot1,Transform buyGoldRoot2,Transform buyGoldRoot3)
	{
		string bgName = "UI/Common/general-panel";
		buyGoldRoot.FindChild("add").GetComponent<UITexture> ().mainTextureLater = bgName;
		buyGoldRoot1.FindChild("add").GetComponent<UITexture> ().mainTextureLater = bgName;
		buyGoldRoot2.FindChild("add").GetComponent<UITexture> ().mainTextureLater = bgName;
		bgName =  "UI/Common/general2-panel";
		buyGoldRoot3.FindChild("add").GetComponent<UITexture> ().mainTextureLater = bgName;
	}

	public static void CacheStaticDefaultBg()
	{
		// The gate background path uses the section number from GotoHelper; for example, section 4
		// loads "GateBackground/4".
		int maxSectionId = GotoHelper.FindCurrentSection ();
		GameTool.LoadTextture2DCachedSwitch ("GateBackground/" + maxSectionId, null);
		GameTool.LoadTextture2DCachedSwitch ("UI/Common/General-top", null);
		GameTool.LoadTextture2DCachedSwitch ("UI/Common/general-panel", null);
		GameTool.LoadTextture2DCachedSwitch ("UI/Common/general2-panel", null);
	}
}
