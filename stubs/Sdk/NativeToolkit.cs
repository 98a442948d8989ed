// Stand-in for the NativeToolkit plugin's save to the photo gallery: the image is written into a
// folder "Gallery" under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class NativeToolkit
{
	/// <summary>Writes the texture as a PNG (the only encoding the engine stand-in has, whatever
	/// fileType asks) into the gallery folder and returns its path.</summary>
	public static string SaveImage(Texture2D texture, string fileName, string fileType = "jpg")
	{
		string folder = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, fileName + ".png");
		File.WriteAllBytes(path, texture.EncodeToPNG());
		Debug.Log("Saved to gallery: Gallery/" + fileName + ".png");
		return path;
	}
}
