/*
 * Saves one string to a fixed file in the persistent data folder, framed by a fixed binary header
 * and trailer, and reads it back by skipping that header; a missing file loads as an empty string.
 */
using UnityEngine;
using System.IO;


public class FileManager
{
	protected static string FilePath = Application.persistentDataPath + @"/playerData.dat";

	public static void SaveData (string fileContent)
	{
		FileStream file = File.Open(FilePath, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(file);
		
		// Stream header, string record and end marker of the serialized string layout.
		writer.Write((byte)0);
		writer.Write(1);
		writer.Write(-1);
		writer.Write(1);
		writer.Write(0);
		writer.Write((byte)6);
		writer.Write(1);
		writer.Write(fileContent ?? string.Empty);
		writer.Write((byte)11);
		writer.Close();
	}
	
	public static string LoadData ()
	{
		string result = string.Empty;
		
		if (File.Exists (FilePath)) {
			FileStream file = File.Open (FilePath, FileMode.Open);
			BinaryReader reader = new BinaryReader (file);
			
			// Skips the 17 bytes that SaveData writes before the record byte: one byte plus four
			// Int32 values of 4 bytes each.
			reader.ReadBytes (17);
			// Any other byte here leaves the result empty.
			if (reader.ReadByte () == 6) {
				reader.ReadInt32 ();
				result = reader.ReadString ();
			}
			reader.Close();
		} 
		
		return result;
	}
	
	public static void RemoveData ()
	{
		if (File.Exists (FilePath)) {
			File.Delete(FilePath);
		}
	}
}
