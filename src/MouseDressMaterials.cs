/*
 * Serializable record of a dress option's price, save key and material path.
 */
using UnityEngine;

[System.Serializable]
public class MouseDressMaterials {
    public int Price;
    public string SaveName;
    public string MaterialPath;
    public MouseDressMaterials() { }
}
