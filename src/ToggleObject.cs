using UnityEngine;
using UnityEngine.UI;

public class ToggleObject : MonoBehaviour 
{
	//Objectto toggle
	public GameObject	Target;

	//attached display label
	public Text			Label;
	public KeyCode		KeyToToggle;

	//label template text, since it's C# and stuff we can't do nice combo string parms
	string 				m_templateText;

	//set up the template for label
	void Awake()
	{	
		// The label's starting text is the format: {0} gets ON or OFF, {1} the key name.
		m_templateText = Label.text;
	}

	//pressing the key will change the state of the target
	//and update the label to reflect state and key code
	void Update () 
	{
		if (Input.GetKeyDown (KeyToToggle)) 
		{
			Target.SetActive (!Target.activeSelf);
		}

		// Runs every frame, so the label also follows state changes made elsewhere.
		Label.text = string.Format (m_templateText, Target.activeSelf ? "ON" : "OFF", KeyToToggle.ToString ());

	}


}
