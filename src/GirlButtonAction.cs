/*
 * Drives two mini-games with the girl: guessing which hand holds a dropped item, and
 * rock-paper-scissors. Each button click hides the action list, sets animator triggers and audio
 * on the PlayerAniController, and tweens the main camera in with DOTween. Coroutines then time the
 * reveal and the result before the camera tweens back out. The hand game shows its choice panel
 * after a fixed delay, while the finger game shows it at once. The player's pick from either panel
 * starts the matching result coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class GirlButtonAction : MonoBehaviour {

    public GameObject actionListObj;
	Transform cameraObj;
    public GameObject handSelect;                   //左右手
    public GameObject fingerSelect;                 //猜拳

    public Animator dropItem;                       //道具猜拳
    public Animator buttonAnim;                     //摄像机动画
    public Animator playerFingerAnim;

    public string[] girlFingerGame;                 //CGClip名字

    public AudioClip dropChip;          //掉落
    public AudioClip noChip;            //否
    public AudioClip yesChip;           //是、
    public AudioClip laughChip;         //赢了
    public AudioClip cryChip;           //输
    public AudioClip humphChip;          //哼了
    public PlayerAniController playerAni;

    // Use this for initialization
    void Start () {
		// Camera, player controller and drop item are looked up here, so values set in the
		// inspector for playerAni and dropItem are replaced.
		cameraObj = GameObject.FindGameObjectWithTag ("MainCamera").transform;
        playerAni = FindObjectOfType<PlayerAniController>();
        dropItem = GameObject.Find("DropItem").GetComponent<Animator>();
    }
	
	public void ShowActionList()
    {
        actionListObj.SetActive(true);       
    }

    public void HideActionList()
    {
        actionListObj.SetActive(false);
    }

    IEnumerator GuessHand()
    {
        // The two waits add up to three seconds before the left/right choice appears, while the
        // drop animation plays.
        yield return new WaitForSeconds(2f);
        
        yield return new WaitForSeconds(1);
        
        handSelect.SetActive(true);

    }

    public void GirlGuessHaneButtonClick()
    {
        HideActionList();

        playerAni.playerAni.SetTrigger("GuessHand");        
        playerAni.PlayAudio(dropChip);
        playerAni.StopBigAction();

        MoveInCamera();        

        // The item is put back at a fixed local position before each drop, so the Drop animation
        // starts from the same place every round.
        dropItem.transform.localPosition = new Vector3(0, 1520, -2292);
        dropItem.gameObject.SetActive(true);        
        dropItem.SetTrigger("Drop");
        StartCoroutine(GuessHand());
    }

    //左1,右2
    public void SelectHand(int isLeft)
    {
        handSelect.SetActive(false);
        if(isLeft == 1)
        {
            playerAni.playerAni.SetTrigger("GuessLeft");
        }
        else
        {
            playerAni.playerAni.SetTrigger("GuessRight");
        }
        StartCoroutine(GuessHandEnd(isLeft));
    }

    IEnumerator GuessHandEnd(int isleft)
    {
        yield return new WaitForSeconds(1.05f);

        // Random.Range with ints excludes 100, so the values 0 to 69 win, giving a 70 percent
        // chance that the player guesses right.
        if (UnityEngine.Random.Range(0,100) < 70)      //赢了
        {
            Debug.Log("-------Yes-------");
            if (isleft == 1)
            {
                dropItem.SetTrigger("InLeft");
            }
            else
            {
                dropItem.SetTrigger("InRight");
            }
            playerAni.PlayAudio(yesChip);
            dropItem.gameObject.SetActive(true);

            // The item stays visible in the chosen hand for two seconds before the girl reacts.
            yield return new WaitForSeconds(2f);
            dropItem.gameObject.SetActive(false);
            playerAni.PlayAudio(laughChip);
            playerAni.playerAni.SetTrigger("GuessYes");
        }
        else
        {
            Debug.Log("-------No-------");
            playerAni.PlayAudio(noChip);
            playerAni.playerAni.SetTrigger("GuessNo");
        }
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        // Both outcomes wait two more seconds so the reaction can play before the camera and
        // buttons return.
        MoveOutCamera();
    }

    //相机移动
    void MoveInCamera()
    {        
        buttonAnim.SetTrigger("Hide");
        // Moves the camera to the close-up position over one second; MoveOutCamera returns it to
        // (0, 1, -10) over the same time.
        cameraObj.DOMove(new Vector3(0,2.0f,-8),1.0f);
   	}
    void MoveOutCamera()
    {
        buttonAnim.SetTrigger("Show");
        cameraObj.DOMove(new Vector3(0, 1, -10), 1.0f);
    }

	public void GirlFingerGameButtonClick()
    {
        HideActionList();
        playerAni.playerAni.SetTrigger("GuessFinger");
        playerAni.StopBigAction();
        playerAni.PlayAudio(dropChip);

        fingerSelect.SetActive(true);
        MoveInCamera();
    }
	//类型
	//0-石头 
	//1-布 
	//2-剪刀
    public void SelectFinger(string tag)
    {
		int playerSelect = 0;

		fingerSelect.SetActive(false);
		// Any tag other than the three names leaves playerSelect at 0, which is treated as rock.
		if(tag.CompareTo("Shitou")==0)
		{
			playerSelect = 0;
			Debug.Log ("shitou");
		}
		else if(tag.CompareTo("Bu")==0)
		{
			playerSelect = 1;
			Debug.Log ("Bu");
		}
		else if(tag.CompareTo("Jiandao")==0)
		{
			playerSelect = 2 ;
			Debug.Log ("Jiandao");
		}

        StartCoroutine (FingerGameStart (playerSelect));	
    }
	// enemySelect 经理手势 0石头 1布 2剪刀
	// playerSelect 玩家手势 0石头 1布 2剪刀

    IEnumerator FingerGameStart(int _playerSelect)
    {
        //随机选择一种手势
        int random = UnityEngine.Random.Range (0, 2);
        // The girl never ties: s holds the two gestures other than the player's, and random, 0 or
        // 1 because the int maximum is excluded, picks one of them. E.g. the player picks 1
        // (paper), so s = {0, 2}, and random 0 gives rock.
        int[] s = new int[2];
        int count = 0;

        for (int i = 0; i < 3; i++)              //选择
		{
            if (i != _playerSelect)
            {
                s[count] = i;
                count++;
            }
                      
		}

        //手势结果，是否赢了
        bool isWin = true;
        // isWin is from the girl's side. With the girl on rock, a paper player makes it false and
        // a scissors player makes it true; the other two branches follow the same rule.
        if (s[random] == 0)
        {
            playerAni.playerAni.SetTrigger("GuessShitou");
            if (_playerSelect == 1)
            {
                isWin = false;
            }
            else if (_playerSelect == 2)
            {
                isWin = true;
            }
        }
        else if (s[random] == 1)
        {
            playerAni.playerAni.SetTrigger("GuessBu");
            if (_playerSelect == 0)
            {
                isWin = true;
            }
            else if (_playerSelect == 2)
            {
                isWin = false;
            }
        }
        else
        {
            playerAni.playerAni.SetTrigger("GuessJiandao");
            if (_playerSelect == 0)
            {
                isWin = false;
            }
            else if (_playerSelect == 1)
            {
                isWin = true;
            }
        }

        // The player's hand appears 2.8 seconds into the girl's gesture, and 1.5 seconds later the
        // camera moves out and the result plays.
        yield return new WaitForSeconds(2.8f);               //石头布剪刀CG时间为4.125

        playerFingerAnim.gameObject.SetActive(true);
        // The integer uses the same codes as the selection: 0 rock, 1 paper, 2 scissors.
        playerFingerAnim.SetInteger("GuessFinger", _playerSelect);
        yield return new WaitForSeconds(1.5f);

        MoveOutCamera();

        if (isWin)
        {
            Debug.Log("girlwin");
            playerAni.PlayAudio(laughChip);
            playerAni.playerAni.SetTrigger("GuessYes");
        }
        else
        {
            Debug.Log("girlLose");
            playerAni.PlayAudio(cryChip);
            playerAni.playerAni.SetTrigger("GuessNo");
        }
        playerFingerAnim.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
    }

}
