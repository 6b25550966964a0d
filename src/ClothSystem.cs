/*
 * Serializable wardrobe data. Each slot lists items whose material variants are counted as one
 * flat index, plus the indices of other slots to hide or show with it.
 */
using System;
using UnityEngine;


[Serializable]
public class ClothSystem
{
    public string name;
    public int allNum;
    public bool defaultShow;
    public ClothItem[] clothItems;
    public int[] hideCloth;
    public int[] showCloth;
}

[Serializable]
public class ClothItem
{
    public GameObject obj;
    public GameObject[] objs;
    public Renderer renderer;
    public int materialsId;
    public ClothInfo[] clothInfos;
}

[Serializable]
public class ClothInfo
{
    public Material material;
    public string clothName;
    public int price;
}
