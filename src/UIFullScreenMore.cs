/*
 * Runs a three-page horizontal promo carousel. Update maps the scroll panel's clip offset to a
 * page and lights the matching dot in ScrollBarTag. Next and Previous jump between pages in a
 * cycle by moving the panel and its offset together, and DownLoad opens the store page for the
 * current page. ShowTag is the shared current page and stays -1 until Update first matches a
 * range.
 */
using UnityEngine;

public class UIFullScreenMore : MonoBehaviour
{
	public GameObject[] ScrollBarTag;
	public UIPanel scrollViewPanel;

	private int ShowTag = -1;
	private int UpShowTag = -1;
	private Vector3 Setvec;

	void SetDot()
	{
		ScrollBarTag[ShowTag].SetActive(true);
		for (int i = 0; i < ScrollBarTag.Length; i++)
		{
			if (i != ShowTag && ScrollBarTag[i].activeSelf)
			{
				ScrollBarTag[i].SetActive(false);
			}
		}
	}

	void Update()
	{
		float UIMoveX = scrollViewPanel.clipOffset.x;
		// Pages are 480 wide, and the boundaries at 240 and 700 pick the nearest one. An offset of
		// exactly 240, exactly 700, or 960 and above matches no branch and leaves the page as it
		// was.
		if (UIMoveX < 240)
		{
			if (ShowTag != 0)
			{
				UpShowTag = ShowTag;
				ShowTag = 0;
				ScrollBarTag[0].SetActive(true);
			}
		}
		else if (UIMoveX > 240 && UIMoveX < 700)
		{
			if (ShowTag != 1)
			{
				UpShowTag = ShowTag;
				ShowTag = 1;
				ScrollBarTag[1].SetActive(true);
			}
		}
		else if (UIMoveX > 700 && UIMoveX < 960)
		{
			if(ShowTag != 2)
			{
				UpShowTag = ShowTag;
				ShowTag = 2;
				ScrollBarTag[2].SetActive(true);
			}
		}

		// After a switch, UpShowTag still holds the previous page, so that page's dot is turned
		// off here. The initial -1 is skipped by the range check.
		if (UpShowTag != ShowTag)
		{
			if (UpShowTag >= 0 && UpShowTag <= 2 && ScrollBarTag[UpShowTag].activeSelf)
			{
				ScrollBarTag[UpShowTag].SetActive(false);
			}
			UpShowTag = ShowTag;
		}
	}

	/// <summary>
	/// Any ShowTag other than 0 or 1, including the initial -1, falls through to the third link.
	/// </summary>
	public void DownLoad()
	{
		if (ShowTag == 0)
		{
			Application.OpenURL("market://details?id=talking.toy.pet.match");
		}
		else if (ShowTag == 1)
		{
			Application.OpenURL("market://details?id=game.funny.match.candy");
		}
		else
		{
			Application.OpenURL("market://details?id=toy.funny.panda.bubble");
		}
	}

	public void Next()
	{
		if (ShowTag == 0)
		{
			ShowTag = 1;
			Setvec.Set(480, 0, 0);
		}
		else if (ShowTag == 1)
		{
			ShowTag = 2;
			Setvec.Set(960, 0, 0);
		}
		else
		{
			ShowTag = 0;
			Setvec.Set(0, 0, 0);
		}
		// The position is the negated offset, so the content and clip window shift together; for
		// example, page 1 puts the panel at x=-480 with offset 480.
		scrollViewPanel.transform.localPosition = -Setvec;
		scrollViewPanel.clipOffset = Setvec;
		// Next does not update UpShowTag, so the next Update finds it behind ShowTag, sees the old
		// dot already hidden and only syncs it.
		SetDot();
	}

	public void Previous()
	{
		if (ShowTag == 2)
		{
			ShowTag = 1;
			Setvec.Set(480, 0, 0);
		}
		else if (ShowTag == 1)
		{
			ShowTag = 0;
			Setvec.Set(0, 0, 0);
		}
		else
		{
			ShowTag = 2;
			Setvec.Set(960, 0, 0);
		}
		scrollViewPanel.transform.localPosition = -Setvec;
		scrollViewPanel.clipOffset = Setvec;
		SetDot();
	}
}
