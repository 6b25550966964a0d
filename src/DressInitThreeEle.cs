/*
 * On start, dresses a character from saved choices: the stored type and outfit pick a body
 * material from Resources, and for the elephant and lion types a saved hair state toggles extra
 * parts.
 */
using UnityEngine;

public class DressInitThreeEle : MonoBehaviour {
    public SkinnedMeshRenderer Body;
    public GameObject[] ElephantHair;
    public GameObject LionMane;
    public string PlayerSaveName = "ParrotSkinOne";
    public string PlayerName = "ParrotSkinOne";
    public string PathSet = "ParrotSkinOne";
    public PlayerAniController.PlayerType PlayerType = PlayerAniController.PlayerType.ParrotCouple;
    void Start()
    {
        int playerType = PlayerPrefs.GetInt(PlayerSaveName, 0) + 1;
        int dressIndex = PlayerPrefs.GetInt(PlayerSaveName + "DressIndex", 1);
        // With nothing saved and the default strings the path is
        // "ParrotSkinOne/ParrotSkinOne_1_1"; the type is stored from 0 and counted from 1 here.
        string path = PathSet + "/" + PlayerName + "_" + playerType + "_" + dressIndex;

        Body.material = Resources.Load<Material>(path);
        if (PlayerType == PlayerAniController.PlayerType.ThreeElephant)
        {
            // Only the saved index is shown; with the default 8 and fewer than nine entries, every
            // hair object ends up hidden.
            int hairIndex = PlayerPrefs.GetInt("ElephantHairState", 8);
            for(int i=0;i< ElephantHair.Length; i++)
            {
                if (i == hairIndex)
                {
                    ElephantHair[hairIndex].SetActive(true);
                }
                else if (ElephantHair[i].activeSelf)
                {
                    ElephantHair[i].SetActive(false);
                }
            }
        }
        else if (PlayerType == PlayerAniController.PlayerType.ThreeLion)
        {
            // A stored 0, or no stored value, shows the mane; any other value hides it.
            if (PlayerPrefs.GetInt("LionHairState", 0) == 0)
            {
                LionMane.SetActive(true);
            }
            else
            {
                LionMane.SetActive(false);
            }
        }
    }
}
