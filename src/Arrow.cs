/*
 * Swaps one arrow's UISprite between a visible image and a hidden "_1" variant for a chosen
 * direction. SetArrowSprite records the direction so that SetArrowHideSprite can later pick the
 * matching hide sprite and play the attached Animation. Awake must run before either call, because
 * both use the cached sprite.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private UISprite _sprite;
	/// <summary>
	/// Set only by SetArrowSprite. Until then it holds the enum's default value, so hiding an arrow
	/// that was never set uses that value's hide sprite.
	/// </summary>
	private DanceProgressControl.ArrowOrientation _currentArrowOrientation;
    // Use this for initialization
    void Awake()
    {
        _sprite=this.GetComponent<UISprite>();
    }

    private void Start()
    {
    }

    public void SetArrowSprite(DanceProgressControl.ArrowOrientation _arrowori)
    {
		_currentArrowOrientation = _arrowori;
        _sprite.spriteName = GetSpriteName(_arrowori);
    }

    public void SetArrowHideSprite()
    {
        _sprite.spriteName = GetSpriteHideName(_currentArrowOrientation);
        // Plays the default clip of an Animation component that must be on the same GameObject.
        gameObject.GetComponent<Animation>().Play();
    }

    private string GetSpriteName(DanceProgressControl.ArrowOrientation _arrowori)
    {
        // Any orientation not matched below keeps this down-arrow name.
        string _strname = "arrow_down";
        switch (_arrowori)
        {
            case DanceProgressControl.ArrowOrientation.UP:
                _strname = "arrow_up";
                break;
            case DanceProgressControl.ArrowOrientation.Down:
                _strname = "arrow_down";
                break;
            case DanceProgressControl.ArrowOrientation.Left:
                _strname = "arrow_left";
                break;
            case DanceProgressControl.ArrowOrientation.Right:
                _strname = "arrow_right";
                break;
        }
        return _strname;
    }

    private string GetSpriteHideName(DanceProgressControl.ArrowOrientation _arrowori)
    {
        // Unmatched orientations keep this plain down-arrow name, the same default that
        // GetSpriteName uses.
        string _strname = "arrow_down";
        switch (_arrowori)
        {
            case DanceProgressControl.ArrowOrientation.UP:
				_strname = "arrow_up_1";
                break;
            case DanceProgressControl.ArrowOrientation.Down:
				_strname = "arrow_down_1";
                break;
            case DanceProgressControl.ArrowOrientation.Left:
				_strname = "arrow_left_1";
                break;
            case DanceProgressControl.ArrowOrientation.Right:
				_strname = "arrow_right_1";
                break;
        }
        return _strname;
    }
}
