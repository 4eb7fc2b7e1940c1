/*
 * Builds the per-user data folder path on first access and caches it for every later read.
 */
using System;
using UnityEngine;

// Unified logic for accounting for Windows / OS X platform specifics

public class CrossPlatform
{
	private static string dataPrefix = "";

	public static string DataPrefix
	{
		get
		{
			if (dataPrefix == "")
			{
				// Only the Windows standalone player uses AppData; editors and other platforms
				// take the Library branch.
				if (Application.platform == RuntimePlatform.WindowsPlayer)
				{
					dataPrefix = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				}
				else
				{
					dataPrefix = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support";
				}

				dataPrefix = dataPrefix + "/GraveyardShift";
			}

			return dataPrefix;
		}
	}
}
