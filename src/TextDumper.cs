/*
 * Collects English strings for translation, only when running inside the Unity editor, and writes
 * them to text files. DumpRoom and DumpSystem add candidate strings from hotspots, dragables,
 * dialog trees and quoted literals in Sequences.cs to the shared static temp list. WriteFiles
 * should run afterwards: it deduplicates into text, appends new entries to the Translations
 * component, lays them out in 100-line sets and exports the English and German columns. The static
 * lists are never cleared, so repeated dumps accumulate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class TextDumper : MonoBehaviour
{
	public static List<string> temp = new List<string>();
	public static List<string> text = new List<string>();

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public static void DumpRoom ()
	{
        // Returns at once outside the editor, so player builds never collect strings.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.LinuxEditor && Application.platform != RuntimePlatform.OSXEditor)
            return;

		Hotspot[] hotspots = FindObjectsOfType<Hotspot> ();

		foreach (var item in hotspots) {
			// Strings shorter than two characters, including empty ones, are skipped.
			if (item.englDesc.Length >= 2)
				temp.Add (item.englDesc);
		}
	}

	public static void DumpSystem ()
	{
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.LinuxEditor && Application.platform != RuntimePlatform.OSXEditor)
            return;

		Dragable[] dragables = FindObjectsOfType<Dragable> ();

		foreach (Dragable item in dragables) {
			if (item.englDescription.Length >= 2)
				temp.Add (item.englDescription);
		}

		DiagControl dc = FindObjectOfType<DiagControl> ();

		foreach (DialogTree item in dc.dialogTrees) {
			foreach (var didi in item.tree) {
				if (didi.line.Length >= 2)
					temp.Add (didi.line);
			}
		}

		//get sequeces
		string[] lines = File.ReadAllLines (Application.dataPath + "/Sequences.cs");

		// The lazy pattern matches each quoted segment on its own, so say("Hi", "Yo") yields "Hi"
		// and "Yo" rather than one span.
		Regex regex = new Regex ("\".*?\"");

		foreach (string item in lines) {
			// Only lines containing one of these call names, in either spelling, are scanned; the
			// test is a plain substring match.
			if (item.Contains ("say")
			    || item.Contains ("Say")
			    || item.Contains ("infolog")
			    || item.Contains ("InfoLog")
			    || item.Contains ("sethotspotname")
			    || item.Contains ("SetHotspotName")) {
				MatchCollection colectio = regex.Matches (item);

				foreach (var item2 in colectio) {
					string texti = item2.ToString ();
					// Strips the surrounding quotes, so "Hi" becomes Hi; an empty literal ""
					// becomes empty and is dropped.
					texti = texti.Substring (1, texti.Length - 2);
					if (texti != string.Empty)
						temp.Add (texti);
				}
			}
		}
	}

	public static void WriteFiles ()
	{
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.LinuxEditor && Application.platform != RuntimePlatform.OSXEditor)
            return;

		// Merges collected strings into text, keeping first-seen order and dropping duplicates.
		foreach (var item in temp) {
			if (!text.Contains (item))
				text.Add (item);
		}

		Translations translate = FindObjectOfType<Translations> ();
		foreach (var item in text) {
			// Only strings with no matching English entry are appended, one slot at a time.
			if (!OContains (translate.lines, item)) {
				Array.Resize (ref translate.lines, translate.lines.Length + 1);
				translate.lines [translate.lines.Length - 1] = new Lines ();
				translate.lines [translate.lines.Length - 1].english = item;
			}
		}

		// set selects the entry in translate.sets and counter the slot within it, so the 250th
		// line lands in set 2, slot 49.
		int set = 0;
		int counter = 0;

		foreach (var item in translate.lines) {
			// Short sets are padded to 100 fresh Lines so every slot index is valid;
			// translate.sets needs enough sets for all lines.
			if (translate.sets [set].lines.Length < 100) {
				Array.Resize (ref translate.sets [set].lines, 100);

				for (int i = 0; i < 100; i++) {
					if (translate.sets [set].lines [i] == null)
						translate.sets [set].lines [i] = new Lines ();
				}
			}

			translate.sets [set].lines [counter].english = item.english;
			// A German text already in the set is kept; the source German only fills empty slots.
			if (translate.sets [set].lines [counter].german == string.Empty)
				translate.sets [set].lines [counter].german = item.german;
			counter++;
			if (counter >= 100) {
				counter = 0;
				set++;
			}
		}

        // Both files walk every slot of every set in the same order, so line N of each file refers
        // to the same entry, padding included.
        using (System.IO.TextWriter tw = System.IO.File.CreateText(Application.dataPath + "/Translations/text_english_source.txt"))
		{

			foreach (var sets in translate.sets)
			{
				foreach (var item in sets.lines)
				{
					tw.WriteLine(item.english);
				}
			}

			tw.Close();
			
		}

        using (System.IO.TextWriter kl = System.IO.File.CreateText(Application.dataPath + "/Translations/text_german.txt"))
		{

			foreach (var sets in translate.sets)
			{
				foreach (var item in sets.lines)
				{
					kl.WriteLine(item.german);
				}
			}
			
			kl.Close();
			
		}

		Debug.Log ("Exported!");
	}

	/// <summary>
	/// Scans the whole array and reports whether any entry's English text equals text.
	/// </summary>
	public static bool OContains (Lines[] tra, string text)
	{
		bool con = false;

		foreach (var item in tra) {
			if (item.english == text)
				con = true;
		}

		return con;
	}
}
