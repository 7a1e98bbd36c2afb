/*
 * Sets BundleName once, on first use of the class, to one of two values chosen by the checker
 * singleton.
 */
using UnityEngine;

public static class GlobalConstants
{
		public static string BundleName;
		
		static GlobalConstants ()
		{
				BundleName = string.Empty;
				AmazonChecker checker = AmazonChecker.getInstance ();
				if (checker.isAmazon ()) {
						BundleName = "com.example.storegame";
				} else {
						BundleName = "com.example.maingame";
				}
		}
}
