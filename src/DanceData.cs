/*
 * Song table: each row holds a name, a BPM and a length as strings.
 */
using UnityEngine;

public class DanceData {
		public static string[,] music_list = { 
				{"Hey Now","160", "2.10" },
				{"Drinks On The Bar","180", "2.55" },
				{"Beat Your Competition","190", "2.53" }
		};
}
