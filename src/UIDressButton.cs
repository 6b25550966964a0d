/*
 * On every enable, resets each button's normal sprite to ButtonDown and disables its paired
 * animator when one is set; ButtonsAni is indexed with Buttons, so it needs at least as many
 * entries.
 */
using UnityEngine;

public class UIDressButton : MonoBehaviour {

	public UIButton[] Buttons;
	public Animator[] ButtonsAni;

	void OnEnable() {
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].normalSprite = "ButtonDown";
			if (ButtonsAni[i] != null)
			{
				ButtonsAni[i].enabled = false;
			}
		}
	}
}
