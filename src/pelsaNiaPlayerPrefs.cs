/*
 * Keeps settings and progress in one in-memory dictionary, saved as JSON with MiniJSON to a file
 * under persistentDataPath. LoadPrefs must run before any getter or setter, because table stays
 * null until LoadPrefs, SavePrefsFromCloud or DeleteAll assigns it. After the first load, later
 * calls return at once. Setters change memory only; the file is written by SavePrefs on quit,
 * after a cloud import, and after DeleteAll.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class pelsaNiaPlayerPrefs : Singleton<pelsaNiaPlayerPrefs>
{
	protected pelsaNiaPlayerPrefs() : base() {
	}
	
	private Dictionary<string, object> table;
	
	public void SavePrefsFromCloud(string json)
	{
		// Replaces the whole table with the imported JSON and writes it to disk right away. Text
		// that is not a JSON object leaves the table as it was.
		table = MiniJSON.Json.Deserialize(json) as Dictionary<string, object> ?? table;
		SavePrefs();
	}
	
	public void LoadPrefs()
	{
		if(table != null)
		{
			return;
		}
		
		string json = string.Empty;
		
		// A missing or unreadable file yields an empty table rather than an error.
		try
		{
			StreamReader reader = new StreamReader(Application.persistentDataPath + GlobalVar.SAVES_NAME);
			json = reader.ReadToEnd();
			reader.Close();
		}
		catch(Exception e)
		{
			table = new Dictionary<string, object>();
			return;
		}
		
		
		if(!string.IsNullOrEmpty(json))
		{	
			// If the JSON's top level is not an object, as for a corrupt or truncated file, the
			// table starts empty.
			table = MiniJSON.Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();		
		}
		else
		{			
			table = new Dictionary<string, object>();
			return;
        }
    }

    void OnApplicationQuit()
    {
        SavePrefs();
    }

    public void DeleteAll()
	{
		table = new Dictionary<string, object>();
		SavePrefs();
	}
	
	public string GetJsonData()
	{
		return Json.Serialize(table);
	}
	
	public void SavePrefs()
	{
		string json = Json.Serialize(table);
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + GlobalVar.SAVES_NAME);
		writer.Write(json);
		writer.Close();		
	}	
	
	public void SetInt(string key, int value)
	{
			table[key] = value;
	}
	
	public void SetFloat(string key, float value)
	{
			table[key] = value;			
	}
	
	public void SetString(string key, string value)
	{
			table[key] = value;
	}
	
	/// <summary>
	/// A missing key throws inside the try block, which is treated as absent and returns
	/// defaultValue. Convert is used because MiniJSON gives numbers back as long or double.
	/// </summary>
	public int GetInt(string key, int defaultValue)
	{
		object val;
		try
		{
			val = table[key];
		}
		catch(Exception e)
		{
			val = null;
		}
		
		if(val != null)
		{
			return Convert.ToInt32(val);
		}
		
		return defaultValue;
	}
	
	public float GetFloat(string key, float defaultValue)
	{
		object val;
		try
		{
			val = table[key];
		}
		catch(Exception e)
		{
			val = null;
		}
		
		if(val != null)
		{
			return (float)Convert.ToDouble(val);
		}
		
		return defaultValue;
	}
	
	/// <summary>
	/// Returns null, rather than a default, when the key is missing.
	/// </summary>
	public string GetString(string key)
	{
		object val;
		try
		{
			val = table[key];
		}
		catch(Exception e)
		{
			val = null;
		}
		
		if(val != null)
		{
			return Convert.ToString(val);
		}
		
		return null;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
