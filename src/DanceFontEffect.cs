/*
 * Shows a count prefixed with X on the label; for example, 3 gives "X3".
 */
using UnityEngine;

public class DanceFontEffect: MonoBehaviour {
		public UILabel _label;
		void Start () {
		
		}


		public void SetCurrentNum (int num) {
				_label.text = "X" + num.ToString ();
		}
}
