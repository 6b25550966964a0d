/*
 * Forwards mouse presses on the object to OnClickBox, and LoadDelay counts its own calls,
 * cancelling every pending Invoke on this component after the fourth.
 */
using UnityEngine;
using SgLib;
using UnityEngine.Monetization;

public class AdsVideo : MonoBehaviour {
	
    public GameObject GiveCoinAni;
    public UILabel CoinText;
    public bool IsReward;
	public bool IsLoad;
	public bool IsShowImmediately = true;
	public GameObject ChildBox;
	int LoadNumber;

	private void Start()
	{
	}

	private void LoadDelay()
	{
		LoadNumber++;
		if (LoadNumber >= 4)
			CancelInvoke();
	}

	private void OnMouseDown()
	{
		OnClickBox();
	}

    public void OnClickBox()
    {
	}
}
