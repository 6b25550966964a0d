// Stand-in for the channel SDK that bridges to the Android side (gmTerminator), not the real
// service: messages to Android are recorded, and the Android side never answers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class gmTerminator
{
	public static readonly gmTerminator gm = new gmTerminator();
	/// <summary>Each message sent to the Android side, as "method:code".</summary>
	public readonly List<string> sentToAndroid = new List<string>();
	gmTerminator() { Engine.OnReset += sentToAndroid.Clear; }

	/// <summary>Sets the text of the NGUI label at path under root (under the scene when root is missing).</summary>
	public void gmst_findChangeText2(GameObject root, string path, string text, int mode)
	{
		var t = root != null ? root.transform.Find(path) : GameObject.Find(path)?.transform;
		var label = t == null ? null : t.GetComponent<UILabel>();
		if (label != null) label.text = text;
	}
	public void gmst_sendMsgToAndroid(string method, string code) { sentToAndroid.Add(method + ":" + code); }
	// Debug aids.
	public void gmst_keydown(Action onKey) { }
	public void gmst_showNowSencen() { Debug.Log("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); }
	public void gmst_getGameObjectScript(GameObject go) { Debug.Log(go == null ? "null" : string.Join(", ", Array.ConvertAll(go.GetComponents<Component>(), c => c.GetType().Name))); }
}
