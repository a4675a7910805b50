/*
 * Copies the asset files of words 1 and 2 from a source resources tree into one output folder per
 * word, named Word plus the ID, and rebuilds the source subfolder layout beneath it. For each word
 * it copies the word audio, an image and an audio file for each word card, and the write and auto
 * frames counted by the word-write record. It also copies several single images, audio files and a
 * prefab. File names are built from the word ID with fixed suffixes, and each destination folder
 * is created when missing. It all runs once from Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class WordDabao : MonoBehaviour
{

	/// <summary>
	/// Source root, ending in a separator; each folder string below starts with one and is appended
	/// directly.
	/// </summary>
	public string oldPath = "E:\\UnityProject\\project\\BraravoChinese\\Assets\\Resources\\";
	/// <summary>
	/// Output root, under which a Word1 and a Word2 folder are built.
	/// </summary>
	public string newPath = "E:\\AssetBundlePackage\\";
	void Start ()
	{
		

		string temp;
		string folder;
		string name;
		FileInfo file;
		// Only word IDs 1 and 2 are copied.
		for (int i = 1; i <= 2; i++) {
			temp = newPath + "Word" + i;


			folder = "\\Audio\\Word\\";
			name = i + ".ogg";
			file = new FileInfo (oldPath + folder + name);
			if (!Directory.Exists (temp + folder)) {
				Directory.CreateDirectory (temp + folder);
			}
			// FileInfo.CopyTo without overwrite throws when the target exists, so a second run
			// into the same output stops at the first file already copied; a missing source file
			// throws as well.
			file.CopyTo (temp + folder + name);

			WordCard[] cards = ServiceWordCard.GetWordCardsByWordID (i);
			for (int j = 0; j < cards.Length; j++) {
				folder = "\\Image\\WordCard\\";
				// For example, word 2 with card 7 gives 2C7.png here and 2C7.ogg below.
				name = i + "C" + cards [j].id + ".png";
				file = new FileInfo (oldPath + folder + name);
				if (!Directory.Exists (temp + folder)) {
					Directory.CreateDirectory (temp + folder);
				}
				file.CopyTo (temp + folder + name);

				folder = "\\Audio\\WordCard\\";
				name = i + "C" + cards [j].id + ".ogg";
				file = new FileInfo (oldPath + folder + name);
				if (!Directory.Exists (temp + folder)) {
					Directory.CreateDirectory (temp + folder);
				}
				file.CopyTo (temp + folder + name);

			}

			folder = "\\Image\\WordJiaguwen\\";
			name = i + "jg.png";
			file = new FileInfo (oldPath+folder+name);
			if (!Directory.Exists (temp + folder)) {
				Directory.CreateDirectory (temp + folder);
			}
			file.CopyTo (temp + folder + name);

			WordWrite ww = ServiceWordWrite.GetWordWriteByWordID (i);

			// Frames are numbered from 1, so write = 4 copies 1W1..1W4.
			for (int j = 1; j <=ww.write; j++) {
				folder = "\\Image\\WordWrite\\";
				name = i + "W" + j + ".png";
				file = new FileInfo (oldPath+folder+name);
				if (!Directory.Exists (temp + folder)) {
					Directory.CreateDirectory (temp + folder);
				}
				file.CopyTo (temp + folder + name);
			}
			// A count of zero copies no auto frames.
			for (int j = 1; j <= ww.auto; j++) {
				folder = "\\Image\\WordWriteAuto\\";
				name = i + "A" + j + ".png";
				file = new FileInfo (oldPath+folder+name);
				if (!Directory.Exists (temp + folder)) {
					Directory.CreateDirectory (temp + folder);
				}
				file.CopyTo (temp + folder + name);
			}

			folder = "\\Image\\WordWriteBackground\\";
			name = i + "D.png";
			file = new FileInfo (oldPath+folder+name);
			if (!Directory.Exists (temp + folder)) {
				Directory.CreateDirectory (temp + folder);
			}
			file.CopyTo (temp + folder + name);



			folder = "\\Audio\\WordAnima\\";
			name = i + "Anima.ogg";
			file = new FileInfo (oldPath + folder + name);
			if (!Directory.Exists (temp + folder)) {
				Directory.CreateDirectory (temp + folder);
			}
			file.CopyTo (temp + folder + name);



			folder = "\\Audio\\WordSongAnima\\";
			name = i + "SA.ogg";
			file = new FileInfo (oldPath + folder + name);
			if (!Directory.Exists (temp + folder)) {
				Directory.CreateDirectory (temp + folder);
			}
			file.CopyTo (temp + folder + name);

			folder = "\\Prefab\\WordSongAnima\\";
			name = i + "Anima.prefab";
			file = new FileInfo (oldPath + folder + name);
			if (!Directory.Exists (temp + folder)) {
				Directory.CreateDirectory (temp + folder);
			}
			file.CopyTo (temp + folder + name);
		}
	}
}
