/*
 * Spawns a stone prop when PlayerAniController.MoveComplete reports CurrentAniType, plays timed
 * sounds, breaks the prop into physics pieces after DestroyTime and removes it after MoveTime.
 * IsMove marks an active run: a repeated matching value is ignored, while -1 or any other value
 * cancels pending invokes and sound coroutines and destroys the prop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveItemTyran6 : MonoBehaviour {

    public int CurrentAniType = 4;
    public PlayerAniController playerControl;
    public ShakeCamera CameraShake;
    public GameObject StonePrefab;
    public GameObject ChildItem;
    public Vector3 StonePos;

    public float MoveTime = 10;
    public float DestroyTime;

    [SerializeField]
    bool IsMove = false;

    public AudioClip[] Clips;
    public float[] ClipTime;

	private void Awake()
	{
		if (playerControl == null)
		{
			playerControl =FindObjectOfType<PlayerAniController>();
		}
	}

	private void Start()
	{
		playerControl.MoveComplete += HandleMoveComplete;
	}

	void HandleMoveComplete(object sender, int e)
    {
		if (e == -1 && IsMove)
		{
			IsMove = false;
			CancelInvoke();
            StopAllCoroutines();

			if (ChildItem != null)
				Destroy(ChildItem);
			return;
		}

        if (e == CurrentAniType && !IsMove)
        {
            if (Clips.Length > 0)
            {
                for (int i = 0; i < Clips.Length; i++)
                {
                    // ClipTime is read at the same index, so it needs at least as many entries as
                    // Clips; each clip starts ClipTime[i] seconds after the run begins.
                    StartCoroutine(PlaySound(Clips[i], ClipTime[i]));
                }
            }

			IsMove = true;
			ChildItem = Instantiate(StonePrefab, transform, false);
			ChildItem.transform.localPosition = StonePos;
			ChildItem.transform.localRotation = Quaternion.Euler(Vector3.zero);
			ChildItem.SetActive(true);
			// Both timers start together, so if MoveTime is shorter than DestroyTime the prop is
			// destroyed first and DetachChild returns early.
			Invoke("DetachChild", DestroyTime);
			Invoke("HideChildItem", MoveTime);
        }
		else if (e == CurrentAniType && IsMove)
		{
		}
		else if (IsMove)
		{
			IsMove = false;
			if (ChildItem != null)
				Destroy(ChildItem);
			CancelInvoke();
            StopAllCoroutines();
		}
    }

	IEnumerator PlaySound(AudioClip sound, float time)
	{
		yield return new WaitForSeconds(time);
		playerControl.AudioSet.clip = sound;
		playerControl.AudioSet.Play();
	}

    void HideChildItem()
	{
		IsMove = false;
		if(ChildItem != null)
			Destroy(ChildItem);
	}

    void DetachChild()
    {
		if (ChildItem == null)
			return;


        CameraShake.setShakeTime = 1.0f;
        CameraShake.shake();
        ChildItem.transform.Find("DestroyEffect").gameObject.SetActive(true);
        var children = ChildItem.UnparentChildren(true);
        foreach (var child in children)
        {
            // A child named exactly "Destroy" only has its mesh hidden; every other child gets a
            // Rigidbody, a BoxCollider if it has no collider, drag, and a push away from this
            // object's position.
            if (child.name.CompareTo("Destroy") == 0)
            {
                child.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                var rig = child.GetComponent<Rigidbody>();
                if (rig == null)
                {
                    rig = child.AddComponent<Rigidbody>();
                }

                if (child.GetComponent<Collider>() == null)
                {
                    child.AddComponent<BoxCollider>();
                    rig.SetDensity(2.75f);
                }

                rig.drag = 0.9f;
                rig.angularDrag = 0.6f;
                Vector3 dir = (child.transform.position - this.gameObject.transform.position).normalized;
                rig.ImpactForce(dir, 1.0f);
            }

            // Detached pieces are destroyed 5 to 6 seconds later; an entry that is the prop itself
            // is skipped and left for HideChildItem.
            if (child != ChildItem)
            {
                Destroy(child, 5.0f + UnityEngine.Random.Range(0f, 1f));
            }
        }
    }

	private void OnDestroy()
	{
		playerControl.MoveComplete -= HandleMoveComplete;
	}
}
