/*
 * Floating rating text over the dancer. Each Show method makes its effect the single visible
 * rating, restarts that effect's fade and scale tweens, and sets its number. Update keeps the
 * rating and the combo label pinned to anchor objects by projecting the anchors' world positions
 * through the main camera into the UI camera. Perfect, Good and Great also bring up the combo
 * effect after a zero-second wait, while Miss plays a sound instead.
 */
using UnityEngine;
using System.Collections;

public class DancePanelShowEffect : MonoBehaviour {
	public DanceControl _dancecontrol;
	public DanceFontEffect _effect_perfect,_effect_good,_effect_great,_effect_miss,_effect_combo;
	public GameObject _head_position;
	
	public GameObject _head_combo_position;
	public AudioClip _clipmiss;
	private DanceFontEffect _current_effect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(_current_effect != null)
		{
			CheckCurrentEffectPosition();
		}
		
		if(_effect_combo.gameObject.activeSelf)
		{
			CheckComboPosition();
		}
	}
	
	public void ShowGood(int num)
	{
		CheckObjVisible(_effect_good);
		_effect_good.SetCurrentNum(num);
	}
	public void ShowGreat(int num)
	{
		CheckObjVisible(_effect_great);
		_effect_great.SetCurrentNum(num);
	}
	public void ShowPerfect(int num)
	{
		CheckObjVisible(_effect_perfect);
		_effect_perfect.SetCurrentNum(num);
	}
	
	/// <summary>
	/// Only the number changes here; the combo effect is made visible by WaitComboEffectShow.
	/// </summary>
	public void ShowCombo(int num)
	{
		_effect_combo.SetCurrentNum(num);
	}
	public void ShowMiss(int num)
	{
		CheckObjVisible(_effect_miss);
		_effect_miss.SetCurrentNum(num);
		_dancecontrol.PlaySound(_clipmiss);
	}
	
	private void CheckCurrentEffectPosition()
	{
		// The anchor is mapped from world space to screen pixels with Camera.main, then from
		// screen pixels back to world space in the UI camera, so the label follows the anchor as
		// the 3D camera moves.
		_current_effect.transform.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(_head_position.transform.position)); 
	}
	
	private void CheckComboPosition()
	{
		_effect_combo.transform.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(_head_combo_position.transform.position));
	}
	
	/// <summary>
	/// Every rating effect other than the argument is deactivated, and the match becomes
	/// _current_effect. Passing null hides all four, while _current_effect keeps pointing at the
	/// last one shown.
	/// </summary>
	private void CheckObjVisible(DanceFontEffect _effect)
	{
		if(_effect_combo == _effect)
		{
			return;
		}
		
		if(_effect_perfect == _effect)
		{
			StartCoroutine(WaitComboEffectShow());
			_effect_perfect.gameObject.SetActive(true);
			_current_effect = _effect_perfect;
		}
		else
		{
			_effect_perfect.gameObject.SetActive(false);
		}
		if(_effect_good == _effect)
		{
			StartCoroutine(WaitComboEffectShow());
			_effect_good.gameObject.SetActive(true);
			_current_effect = _effect_good;
		}
		else
		{
			_effect_good.gameObject.SetActive(false);
		}
		if(_effect_great == _effect)
		{
			StartCoroutine(WaitComboEffectShow());
			_effect_great.gameObject.SetActive(true);
			_current_effect = _effect_great;
		}
		else
		{
			_effect_great.gameObject.SetActive(false);
		}
		if(_effect_miss == _effect)
		{
			_effect_miss.gameObject.SetActive(true);
			_current_effect = _effect_miss;
		}
		else
		{
			_effect_miss.gameObject.SetActive(false);
		}
		
		
		if(_current_effect != null)
		{
			// The tweens are reset before playing, so a repeated rating restarts its animation
			// instead of continuing it. Each effect object needs TweenAlpha and TweenScale
			// components.
			_current_effect.gameObject.GetComponent<TweenAlpha>().enabled = true;
						_current_effect.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
						_current_effect.gameObject.GetComponent<TweenAlpha>().PlayForward();			
			
			_current_effect.gameObject.GetComponent<TweenScale>().enabled = true;
			_current_effect.gameObject.GetComponent<TweenScale>().ResetToBeginning();
			_current_effect.gameObject.GetComponent<TweenScale>().PlayForward();
		}
	}
	
	/// <summary>
	/// Hides every rating effect, and does nothing until some rating has been shown.
	/// </summary>
	public void EndAnimation()
	{
		if(_current_effect != null)
		{
			CheckObjVisible(null);	
		}
	}
	
	public void EndComboAnimation()
	{
		if(_current_effect != null)
		{
			_effect_combo.gameObject.SetActive(false);
		}
	}
	
	IEnumerator WaitComboEffectShow()
	{
		// The zero-second wait defers activating the combo until the coroutine resumes, after the
		// calling method has returned.
		yield return new WaitForSeconds(0);
		_effect_combo.gameObject.SetActive(true);
		
		_effect_combo.gameObject.GetComponent<TweenAlpha>().enabled = true;
		_effect_combo.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();		
		_effect_combo.gameObject.GetComponent<TweenAlpha>().PlayForward();
				
		
		_effect_combo.gameObject.GetComponent<TweenScale>().enabled = true;
		_effect_combo.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		_effect_combo.gameObject.GetComponent<TweenScale>().PlayForward();
		
	}
}
