/*
 * Holds one floating-text message and its fly direction. IsNum is true for integer text, and
 * IsAttr is true for the listed attribute abbreviations, which pick the attribute sounds.
 */
using UnityEngine;

public class TextType {
	public FlyType flyType;
	public string text ;
	public TextType()
	{
		
	}
	public TextType(string text, FlyType type = FlyType.NONE)
	{
		this.text = text;
		flyType = type;
	}

	public bool IsNum{
		get {
			int i;
			return int.TryParse(text,out i);
		}
	}

	public bool IsAttr(){
		if(text == "ATK" || text == "DEF" || text == "SPD" || text == "HIT" || text == "MISS" || text == "CRIT"  || text == "IMM.C") {
			return true;
		}
		
		return false;
	}
}
