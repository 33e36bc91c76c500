/*
 * Static helpers that write, read and delete whole text files by path. Both readers swallow any
 * exception and return an empty string.
 */
using UnityEngine;
using System.IO;

public static class Save {
	
	public static void SaveTextFile(string fileName, string fileContent){
		// StreamWriter opened on a path replaces any existing file.
		StreamWriter s = new StreamWriter(fileName);
        s.Write(fileContent);
        s.Close();
	}
	
	public static string LoadReplayFile(string filename){
        string data = string.Empty;
		try{
			StreamReader sr = new StreamReader(filename);
	        data = sr.ReadToEnd();
	        sr.Close();
		}
		catch (System.Exception){
			data = string.Empty;
		}
		return data;
    }

	public static string LoadTextFile(string fileName){		
		string data = string.Empty;
        string line = "-";
		try{
			StreamReader input = new StreamReader(fileName);
	        line = input.ReadLine();
	        // Lines are rejoined with '\n' only between them, so line endings become '\n' and a
	        // trailing newline is dropped.
	        while (line != null){
				data += line;
				line = input.ReadLine();
				if(line!=null){
					data += "\n";
				}
	        }
	        input.Close();
		}
		catch(System.Exception){
		}
		return data;
	}
	
	public static void RemoveFile(string fileName){
		System.IO.File.Delete(fileName);
	}
}
