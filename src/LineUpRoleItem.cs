/*
 * Shows one placed character in the lineup. Setting Role fills the class, star, name, level and
 * fighting labels from the player role and its config, then loads the model. The model is spawned
 * under charaPos, and a per-item copy of the camera's render texture is shown in the UI texture.
 */
using UnityEngine;

public class LineUpRoleItem : MonoBehaviour
{
	public bool choose;
	public UISprite roleItemBg;
	public UISprite occoupation;
	public UISprite star;
	public GameObject charaPos;
	public Camera camera;
	public UITexture texture;
	public UILabel label_level;
	public UILabel label_name;
	public UILabel label_force;
	public LineUpView lineUpView;

	public int index;

	LineUpTempRole role;

	public LineUpTempRole Role {
		get {
			return role;
		}
		set {
			// The sprite name is "Occupation" followed by the role class; for example, class 2
			// gives "Occupation2".
			occoupation.spriteName = "Occupation" + value.roleModel.roleClass;
			
			star.spriteName = value.playerRole.starType.ToString ();
			
			label_name.text = value.roleModel.name;

			label_level.text = "LV." + value.playerRole.level.ToString ();

			label_force.text = value.playerRole.attr.fighting.ToString ();

			this.role = value;

			LoadModel ();
		}
	}

	void LoadModel ()
	{
		// The prefab path is built from the role id, so role 5 loads ".../M5"; if the load returns
		// null, the item keeps no model.
		GameObject go = UIManager.instance.Load ("GamePrefab/CharactorModel/M" + role.playerRole.roleId);
		if (null != go) {
			GameObject goo = Instantiate (go);
			goo.transform.parent = charaPos.transform;
			goo.transform.localPosition = Vector3.zero;
			goo.transform.rotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
			RenderTexture rt = new RenderTexture (256, 256, 0);
			SkinnedMeshRenderer[] arrSkin = goo.GetComponentsInChildren<SkinnedMeshRenderer> ();

			camera.transform.position = new Vector3 (role.playerRole.roleId * 100, 0f, 0f);
			RenderTexture rtt = camera.targetTexture;
			// Cloning the target texture gives this item its own render target instead of the
			// shared one from the template.
			RenderTexture rtt2 = Instantiate (rtt);
			camera.targetTexture = rtt2;
			texture.mainTexture = rtt2;
		}
	}


	public void RemoveSelf ()
	{
		// Only edit-mode items remove themselves, and they do it by role id through the view.
		if (!choose) {
			lineUpView.DeleRole (this.role.playerRole.roleId);
		}
	}



}
