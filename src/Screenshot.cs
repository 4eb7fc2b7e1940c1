/*
 * Captures a square from the screen into a PNG, either a small save picture named after the
 * current graveyard or a larger timestamped snapshot. Each texture is written out and then
 * destroyed.
 */
using UnityEngine;
using System;
using System.IO;

[AddComponentMenu("Save and Load/Screenshot")]
public class Screenshot : MonoBehaviour {
	public Camera cam;
	public int saveSize = 256;
	public int snapshotSize = 1024;

	public Texture2D GetTextureFromScreenshot(int size) {
		Texture2D texture = new Texture2D(size, size);
		// Reads the size x size square at the bottom-left of the current render target.
		texture.ReadPixels(new Rect(0, 0, size, size), 0, 0);
		texture.Apply();
		return texture;
	}

	static void Write(string directory, string file, Texture2D texture) {
		Directory.CreateDirectory(directory);
		File.WriteAllBytes(directory + "/" + file, texture.EncodeToPNG());
		Destroy(texture);
	}

	public void DoScreenshot() {
		Write(Profile.saveDirectoryPrefix + "Save Screenshots", Profile.currentGraveyard + ".png", GetTextureFromScreenshot(saveSize));
	}

	public void SaveSnapshot() {
		string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		// Falls back to Pictures under the home folder when the platform gives no pictures folder.
		if (pictures == "") pictures = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Pictures";
		Write(pictures, Profile.currentGraveyard + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".png", GetTextureFromScreenshot(snapshotSize));
	}
}
