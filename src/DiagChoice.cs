using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One dialog choice on screen: the dialog it shows and its text.
/// </summary>
public class DiagChoice : MonoBehaviour
{
	public Dialog dialog;
	public Text text;

	void Awake()
	{
		if (text == null) text = GetComponent<Text>();
	}

	public void Show(Dialog dg)
	{
		dialog = dg;
		text.text = dg != null ? M.GetTrans(dg.line) : string.Empty;
		text.enabled = dg != null;
	}
}
