/*
 * Whenever the attached Text rebuilds its vertices, swaps each ordinary space for a no-break space
 * so line wrapping cannot split at them.
 */
using UnityEngine;
using UnityEngine.UI;
 
[RequireComponent (typeof (Text))]
public class BreakTextSpace : MonoBehaviour {
 
	Text text;
	//这里是你需要替换的目标字符
	static readonly string no_break_space = "\u00A0";
 
	void Awake () {
		text = GetComponent <Text>();
		text.RegisterDirtyVerticesCallback (OnTextChange);
	}
 
	void OnTextChange () {
		//如果原本的text中有空格 就替换
		if(text.text.Contains(" "))
			text.text = text.text.Replace (" ", no_break_space);
	}
}
