/*
 * Maps a role's rebirth level or quality to label colors and name suffixes. The rebirth tables
 * hold 12 entries for rebirth 0 to 11, and QualityColor holds 6. Each getter bounds-checks its
 * index and, when out of range, returns a fixed fallback color, or an empty string for names.
 * SetBrightColor and SetDarkColor apply these values to a UILabel.
 */
using UnityEngine;

public class RoleNameRebirthColor {

	/// <summary>
	/// Indexed by rebirth; SetDarkColor uses it for the label tint.
	/// </summary>
	public static Color[] RebirthDarkColor = new Color[] {
		ShowColor (8558236), ShowColor (4692592), ShowColor (5347263), ShowColor (13265816),
		ShowColor (13265816), ShowColor (13538394), ShowColor (13538394), ShowColor (13538394),
		ShowColor (13284425), ShowColor (13284425), ShowColor (13284425), ShowColor (13284425)
	};

	public static Color[] QualityColor = new Color[] {
		ShowColor (16777215), ShowColor (3932078), ShowColor (5552127),
		ShowColor (14643703), ShowColor (16165696), ShowColor (16314964)
	};

	private static Color[] RebirthColor = new Color[] {
		ShowColor (8558236), ShowColor (4692592), ShowColor (5347263), ShowColor (13265816),
		ShowColor (13265816), ShowColor (13538394), ShowColor (13538394), ShowColor (13538394),
		ShowColor (13284425), ShowColor (13284425), ShowColor (13284425), ShowColor (13284425)
	};

	private static Color[] WrapperColor = new Color[] {
		ShowColor (8558236), ShowColor (4692592), ShowColor (5347263), ShowColor (13265816),
		ShowColor (13265816), ShowColor (13538394), ShowColor (13538394), ShowColor (13538394),
		ShowColor (13284425), ShowColor (13284425), ShowColor (13284425), ShowColor (13284425)
	};

	private static Color[] RoleNameColor = new Color[] {
		ShowColor (16777215), ShowColor (3932078), ShowColor (5552127), ShowColor (14643703),
		ShowColor (14643703), ShowColor (16165696), ShowColor (16165696), ShowColor (16165696),
		ShowColor (16314964), ShowColor (16314964), ShowColor (16314964), ShowColor (16314964)
	};

	public static string[] RebirthInfo = new string[] {
		"", "", "", "", "+1", "", "+1", "+2", "", "+1", "+2", "+3"
	};

	/// <summary>
	/// Sets the tint, the suffixed text and the outline color from the same rebirth value.
	/// </summary>
	public static void SetBrightColor (UILabel label, int rebirth, string name) {
		label.color = GetColorByRebirth (rebirth);
		label.text = GetColorByRebirth (rebirth, name);
		label.effectColor = GetWrapperColorByRebirth (rebirth);
		// Rebirth 8 and above also get a wider outline.
		if (rebirth > 7)
			label.effectDistance = new Vector2 (0.35f, 0.35f);
	}

	public static void SetDarkColor (UILabel label, int rebirth, string name) {
		label.color = GetDarkColorByRebirth (rebirth);
		label.text = GetColorByRebirth (rebirth, name);
	}

	/// <summary>
	/// Splits a packed 0xRRGGBB integer: 66051 gives blue 3, green 2 and red 1, each then divided
	/// by 256.
	/// </summary>
	public static Color ShowColor (int value) {
		int blue = value % 256;
		int green = value / 256 % 256;
		int red = value / 256 / 256;
		return new Color (red / 256f, green / 256f, blue / 256f);
	}

	public static Color GetWrapperColorByRebirth (int rebirth) {
		if (rebirth < 0 || rebirth >= RebirthColor.Length)
			return ShowColor (8874050);
		return WrapperColor [rebirth];
	}

	public static Color GetColorByRebirth (int rebirth) {
		if (rebirth < 0 || rebirth >= RebirthColor.Length)
			return ShowColor (8874050);
		return RebirthColor [rebirth];
	}

	public static Color GetDarkColorByRebirth (int rebirth) {
		if (rebirth < 0 || rebirth >= RebirthDarkColor.Length)
			return ShowColor (8874050);
		return RebirthDarkColor [rebirth];
	}

	public static Color GetRoleNameColorByRebirth (int rebirth) {
		if (rebirth < 0 || rebirth >= RoleNameColor.Length)
			return ShowColor (16777215);
		return RoleNameColor [rebirth];
	}

	/// <summary>
	/// Puts the name after the last ']' in the suffix entry, or at the start when there is none, as
	/// in every shown entry. So rebirth 4 gives the name followed by "+1", and rebirth 0 gives the
	/// name alone.
	/// </summary>
	public static string GetColorByRebirth (int rebirth, string name) {
		if (rebirth < 0 || rebirth >= RebirthInfo.Length)
			return "";
		return RebirthInfo [rebirth].Insert (RebirthInfo [rebirth].LastIndexOf (']') + 1, name);
	}

	public static Color GetColorByQuality (int quality) {
		if (quality < 0 || quality >= QualityColor.Length)
			return ShowColor (16777215);
		return QualityColor [quality];
	}
}
