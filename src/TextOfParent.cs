using UnityEngine;
using UnityEngine.UI;

public class TextOfParent : MonoBehaviour
{
	private Text parentText;
	private Text self;
	
	// Use this for initialization
	void Start ()
	{
		//check for parent
		parentText = transform.parent.GetComponent<Text> ();
		
		//find self
		self = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Copied every frame so parent label changes follow; the parent needs a Text.
		self.text = parentText.text;
	}
}
