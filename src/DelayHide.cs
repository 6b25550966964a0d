/*
 * Turns its GameObject off DelayTime seconds after each enable, unless a hide is already pending.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour {
    public float DelayTime = 3f;

	void OnEnable () {
        if (IsInvoking("HideObj"))
        {
            return;
        }
        Invoke("HideObj", DelayTime);
	}

    void HideObj()
    {
        gameObject.SetActive(false);
    }
}
