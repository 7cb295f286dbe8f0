using UnityEngine;

public class LineUpItemBase : MonoBehaviour {

	/// <summary>
	/// Marks whether the item sits in the choose screen or the edit screen.
	/// </summary>
	public bool choose;// true 为选择界面，flase 为编辑界面

}
