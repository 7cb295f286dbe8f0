/*
 * Splits text on '\n' only, so any '\r' stays on each line.
 */
using System;

public class ToolString
	{
		public ToolString ()
		{
		}
		
public static string[] GetArrayByTextLines (string text)
{
	string[]  stringArr= text.Split('\n');
	return stringArr;
}
}
