/*
 * Searches translation lines for an exact English or German match, set from Inspector checkboxes,
 * and logs or replaces each hit. Update also runs in edit mode, so setting doReplace or doFind
 * triggers one pass over the top-level lines and then over every set's lines, logging indexes so
 * the entries can be located.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Translations : MonoBehaviour {

	public Lines[] lines;
	public TranslationSets[] sets;
	
	public bool doFind = false;
	public string findLine = "";
	public bool doReplace = false;
	public string findLineReplace = "";
	
	public Translations trans;
		
	void Start()
	{
	
	}
	
	void Update()
	{
		// Both strings need at least two characters, so an empty or one-letter search does nothing
		// and the flag stays set.
		if(doReplace && findLine.Length >= 2 && findLineReplace.Length >= 2)
		{
			// Cleared before the pass so the replacement runs once per toggle rather than every
			// frame.
			doReplace = false;		
			
			// Searches whichever Translations instance the scene lookup returns, not necessarily
			// this one.
			trans = FindObjectOfType<Translations>();
			int loop = 0;
			foreach(Lines l in trans.lines)
			{
				if(l.english == findLine)
				{
					l.english = findLineReplace;
					Debug.Log("Lines: " + loop.ToString() );
				}
	
				if(l.german == findLine)
				{
					l.german = findLineReplace;
					Debug.Log("Lines: " + loop.ToString() );
				}
				
				loop++;
			}
			
			loop = 0;
			int linLoop = 0;
			foreach(TranslationSets t in trans.sets)
			{
				linLoop = 0;
				foreach(Lines l in t.lines)
				{
					if(l.english == findLine)
					{
						l.english = findLineReplace;
						Debug.Log("Set: " + loop.ToString() + " Line: " + linLoop.ToString() );
					}
		
					if(l.german == findLine)
					{
						l.german = findLineReplace;
						Debug.Log("Set: " + loop.ToString() + " Line: " + linLoop.ToString() );
					}
					
					linLoop++;
				}
				
				loop++;
			}
		}
		
		// Runs after any replacement in the same frame, so it then finds only lines that still
		// match findLine.
		if(doFind && findLine.Length >= 2)
		{
			doFind = false;		
			
			trans = FindObjectOfType<Translations>();
			int loop = 0;
			foreach(Lines l in trans.lines)
			{
				if(l.english == findLine)
				{
					Debug.Log("Lines: " + loop.ToString() );
				}
	
				if(l.german == findLine)
				{
					Debug.Log("Lines: " + loop.ToString() );
				}
				
				loop++;
			}
			
			loop = 0;
			int linLoop = 0;
			foreach(TranslationSets t in trans.sets)
			{
				linLoop = 0;
				foreach(Lines l in t.lines)
				{
					if(l.english == findLine)
					{
						Debug.Log("Set: " + loop.ToString() + " Line: " + linLoop.ToString() );
					}
		
					if(l.german == findLine)
					{
						Debug.Log("Set: " + loop.ToString() + " Line: " + linLoop.ToString() );
					}
					
					linLoop++;
				}
				
				loop++;
			}
		}
	}
}
