/*
 * Stores int, string and float preferences in three static lists (key, value as text, type tag)
 * that stay aligned by index. Each setter either overwrites the value at the key's index or
 * appends to all three lists, then calls SavePrefs. SavePrefs writes each list to its own file,
 * one entry per line. Values saved earlier are only seen after LoadPrefs replaces the lists from
 * those files. Getters return -1, -1.0f or an empty string when the key is absent or was stored
 * with another type.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsWrapper : MonoBehaviour 
{
	static List<string> keys = new List<string>();
	static List<string> values = new List<string>();
	/// <summary>
	/// Snapshot of the values as last written, which SavePrefs compares against to decide whether
	/// to write.
	/// </summary>
	static List<string> valuestemp = new List<string>();
	static List<string> types = new List<string>();
	
	/// <summary>
	/// Base path shared by three files, with suffixes k, v and t for keys, values and types.
	/// </summary>
	static string savename = Application.persistentDataPath + "/" + "prefs.s";

	void Start () 
	{
	}

	public static bool HasKey(string key)
	{
		if(keys.IndexOf(key) >= 0){
			return true;
		}
		
		return false;	
	}

	public static void SetInt(string key, int value)
	{
		int index = keys.IndexOf(key);
		
		if(index >= 0){
			values[index] = value.ToString();
			SavePrefs();
		}
		
		if(index < 0){
			keys.Add(key);
			values.Add(value.ToString());
			types.Add("int");
			SavePrefs();
		}	
	}

	public static int GetInt(string key)
	{
		int retVal = -1;
		int index = keys.IndexOf(key);
		
		if(index >= 0){
			// The type tag must match, so a key set with SetString reads as -1 here.
			if(types[index] == "int")
				int.TryParse(values[index], out retVal);
		}
		
		return retVal;	
	}

	public static void SetString(string key, string value)
	{
		int index = keys.IndexOf(key);
		
		if(index >= 0){
			values[index] = value.ToString();
			SavePrefs();
		}
		
		if(index < 0){
			keys.Add(key);
			values.Add(value);
			types.Add("string");
			SavePrefs();
		}	
	}

	public static string GetString(string key)
	{
		string retVal = string.Empty;
		int index = keys.IndexOf(key);
		
		if(index >= 0){
			if(types[index] == "string")
				retVal = values[index];
		}
		
		return retVal;	
	}

	public static void SetFloat(string key, float value)
	{
		int index = keys.IndexOf(key);
		
		if(index >= 0){
			values[index] = value.ToString();
			SavePrefs();
		}
		
		if(index < 0){
			keys.Add(key);
			values.Add(value.ToString());
			types.Add("float");
			SavePrefs();
		}	
	}

	public static float GetFloat(string key)
	{
		float retVal = -1.0f;
		int index = keys.IndexOf(key);
		
		if(index >= 0){
			if(types[index] == "float")
				float.TryParse(values[index], out retVal);
		}
		
		return retVal;	
	}

	public static void Save()
	{
		return;
	}
	
	public static void LoadPrefs()
	{
		if(File.Exists(savename + "k")){
			
			keys = new List<string>(File.ReadAllLines(savename + "k"));
			values = new List<string>(File.ReadAllLines(savename + "v"));
			types = new List<string>(File.ReadAllLines(savename + "t"));
		}
	}
	
	public static void SavePrefs()
	{
		bool shouldSave = false;
		
		// Pads the snapshot so the indexing below stays in range, and any newly appended entry
		// forces a save.
		while(valuestemp.Count < values.Count){
			shouldSave = true;
			valuestemp.Add(string.Empty);
		}
		
		// For example, SetInt("a", 5) when "a" already holds "5" as last saved leaves shouldSave
		// false, so no file is written.
		for(int i =0;i < values.Count;i++){
			if(values[i] != valuestemp[i]){
				valuestemp[i] = values[i];
				shouldSave = true;
			}
		}
		
		if(shouldSave){
			var writer = new System.IO.StreamWriter(savename + "k");
			foreach(string key in keys){
				writer.WriteLine(key);
			}
			writer.Close();
			
			writer = new System.IO.StreamWriter(savename + "v");
			foreach(string value in values){
				writer.WriteLine(value);
			}
			writer.Close();
			
			writer = new System.IO.StreamWriter(savename + "t");
			foreach(string type in types){
				writer.WriteLine(type);
			}
			writer.Close();
		}
	}
}
