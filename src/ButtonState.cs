/*
 * Groups two GameObject lists and a UILabel list into one serializable record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonState
{
    public List<GameObject> SelectState;
    public List<GameObject> BuyState;
    public List<UILabel> BuyPrice;
}
