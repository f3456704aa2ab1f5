/*
 * Drives a numbered tutorial whose progress is saved in PlayerPrefs under the "Tutorial" key and
 * mirrored in indexTutorial. InitInfoTut parses the tutorial JSON into infoTutorial, and it must
 * run before any SetTut_* method reads a tut_N block. Hoithoai steps pick a block into
 * infoTutorial_Cur and show its entries one at a time through player_0 or player_1.
 * TouchNextHoiThoai walks those entries and then calls Finish_CurHoiThoai, which raises
 * indexTutorial and chains into the next step. Touch steps set indexTouchTut and show touchObject,
 * and FinishCur_Touch uses the pair (indexTutorial, indexTouchTut) to pick what follows.
 */
using UnityEngine;

public class MMTutorial : MonoBehaviour
{
    #region PUBLIC_VAR
    /// <summary>
    /// Single live instance, set by the first Awake and exposed through Instance.
    /// </summary>
    private static MMTutorial instance;

    public const string TUTORIAL = "Tutorial";
    /// <summary>
    /// Parsed tutorial data holding one block per tut_N field; it stays unset until InitInfoTut
    /// runs.
    /// </summary>
    InfoTutorial infoTutorial;

    /// <summary>
    /// In-memory tutorial stage that every Check/Set method tests. It is loaded from PlayerPrefs in
    /// Start and can run ahead of the saved value.
    /// </summary>
    public int indexTutorial;

    public MMTutorial_HoiThoai player_0;
    public MMTutorial_HoiThoai player_1;
    public MMTutorial_Touch touchObject;

    /// <summary>
    /// Second touch overlay, shown only by Finish_CurHoiThoai at stages 4 and 5 and hidden by
    /// FinishCur_Touch_Skip.
    /// </summary>
    public MMTutorial_Touch_CanSkip touchObject_Skip;
    public MMTutorial_Video videoTut;

    /// <summary>
    /// Block currently being stepped through by TouchNextHoiThoai. It is replaced each time a
    /// SetTut_* hoithoai method starts a new block.
    /// </summary>
    InfoTutorial_HoiThoai2 infoTutorial_Cur;

    /// <summary>
    /// Position inside infoTutorial_Cur.hoithoai. It is -1 until a block starts, and each block
    /// start resets it to 0.
    /// </summary>
    public int indexHoiThoaiTut = -1;
    /// <summary>
    /// Sub-step of the current touch stage: 0 to 2 for numbered touches, 100 for the pre-steps set
    /// by SetTut_12_pre and SetTut_14_Pre, and -1 when no touch step is active.
    /// </summary>
    public int indexTouchTut = -1;


    #endregion

    #region PRIVATE_VAR

    #endregion

    #region ACTION
    public static MMTutorial Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion
    #region MONOBEHAVIOR_METHOD

    /// <summary>
    /// Keeps the first instance as the singleton and destroys the GameObject of any later one.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Returns 0 when the key has never been written, so a fresh install starts at stage 0.
    /// </summary>
    public  int GetTutorialIndex()
    {
        return PlayerPrefs.GetInt(TUTORIAL, 0);
    }

    /// <summary>
    /// Writes only when the new index is higher, so saved progress never moves backwards. For
    /// example, with 5 saved, a call with 3 does nothing.
    /// </summary>
    public  void SetTutorialIndex(int indexTut)
    {
        if (indexTut > GetTutorialIndex())
        {
            PlayerPrefs.SetInt(TUTORIAL, indexTut);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Starts from the saved stage with no hoithoai or touch step active, and hides all five
    /// tutorial UI objects until a SetTut_* method shows one.
    /// </summary>
    void Start()
    {
        indexTutorial = GetTutorialIndex();

        Debug.Log("indexTutorial" + indexTutorial);

        indexHoiThoaiTut = -1;
        indexTouchTut = -1;        


        player_0.gameObject.SetActive(false);
        player_1.gameObject.SetActive(false);
        touchObject.gameObject.SetActive(false);
        touchObject_Skip.gameObject.SetActive(false);
        videoTut.gameObject.SetActive(false);

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    /// <summary>
    /// Reads tutorial.json from Config.assetBundle when one is loaded; otherwise it falls back to
    /// the Resources copy at data/Tut/tutorial.
    /// </summary>
    public void InitInfoTut()
    {
        string strInfoTut = string.Empty;
        if (Config.assetBundle != null)
        {
            strInfoTut = (Config.assetBundle.LoadAsset("Assets/Kungfu/Bundle/Resources/data/Tut/tutorial.json") as TextAsset).text;
        }
        else
        {
            strInfoTut = (Resources.Load("data/Tut/tutorial") as TextAsset).text;
        }

        // JsonUtility fills the InfoTutorial fields whose names match keys in the JSON.
        infoTutorial = JsonUtility.FromJson<InfoTutorial>(strInfoTut);
    }

    #region TUT_HOI_THOAI

    /// <summary>
    /// SetTut_1, SetTut_2 and SetTut_3 each start only at stage 0, 1 or 2 respectively, and show
    /// the first entry of their block.
    /// </summary>
    public void SetTut_1()
    {
        if (indexTutorial == 0)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_1;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public void SetTut_2()
    {
        if (indexTutorial == 1)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_2;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public void SetTut_3()
    {
        if (indexTutorial == 2)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_3;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    /// <summary>
    /// Shows an entry on player_0 when its position is 0 and on player_1 for any other value. The
    /// other panel is hidden, so only one is ever visible.
    /// </summary>
    public void SetShowInfoTutorial_HoiThoai(InfoTutorial_HoiThoai infoTutHoiThoai)
    {
        if (infoTutHoiThoai.position == 0)
        {
            player_0.gameObject.SetActive(true);
            player_0.SetInfoTutorial_HoiThoai(infoTutHoiThoai);
            player_1.gameObject.SetActive(false);
        }
        else
        {
            player_1.gameObject.SetActive(true);
            player_1.SetInfoTutorial_HoiThoai(infoTutHoiThoai);
            player_0.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advances to the next entry, or ends the block once the index passes the last one. With 3
    /// entries, calls show indices 1 and 2, and the third call reaches 3 and calls
    /// Finish_CurHoiThoai.
    /// </summary>
    public void TouchNextHoiThoai()
    {
        indexHoiThoaiTut++;
        if (indexHoiThoaiTut < infoTutorial_Cur.hoithoai.Length)
        {
            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
        else
        {
            Debug.Log("Finish TUT HOI THOAI");
            Finish_CurHoiThoai();
        }
    }

    /// <summary>
    /// Hides both panels, then moves indexTutorial up by one and starts whatever that stage needs.
    /// Stages 19 and above match no later branch, so the chain ends once 20 is reached.
    /// </summary>
    public void Finish_CurHoiThoai()
    {
        player_0.gameObject.SetActive(false);
        player_1.gameObject.SetActive(false);

        // The moves to stages 1 and 2 change only the in-memory index. The first write to
        // PlayerPrefs happens on the move to 3, so a restart before then begins again at 0.
        if (indexTutorial == 0)
        {
            indexTutorial = 1;
            SetTut_2();
        }
        else if (indexTutorial == 1)
        {
            indexTutorial = 2;
            SetTut_3();
        }
        else if (indexTutorial == 2)
        {
            // From here on, each move saves the new stage before starting the next step. This
            // keeps the saved value in step with indexTutorial.
            indexTutorial = 3;
            SetTutorialIndex(3);
            SetTut_3_1();
        }
        else if (indexTutorial == 3)
        {
            indexTutorial = 4;
            SetTutorialIndex(4);
            GameScreen.Instance.SpawnEnemyCheckPoint_AfterTutorial();
        }
        else if (indexTutorial == 4)
        {
            // Stage 5 starts no hoithoai. Only the skip overlay is shown, and hiding it is left to
            // FinishCur_Touch_Skip.
            indexTutorial = 5;
            SetTutorialIndex(5);
            touchObject_Skip.gameObject.SetActive(true);
            touchObject_Skip.SetTouch(new Vector3(389f, -303f, 0));
        }
        else if (indexTutorial == 5)
        {
            indexTutorial = 6;
            SetTutorialIndex(6);
            GameScreen.Instance.SpawnEnemyCheckPointWay_AfterTutorial();
            touchObject_Skip.gameObject.SetActive(true);
            touchObject_Skip.SetTouch(new Vector3(287f, -231f, 0));
        }
        else if (indexTutorial == 6)
        {
            indexTutorial = 7;
            SetTutorialIndex(7);
            SetTut_7_1();
        }
        else if (indexTutorial == 7)
        {
            indexTutorial = 8;
            SetTutorialIndex(8);
            SetTut_8_1();
        }
        else if (indexTutorial == 8)
        {
            // Stage 9 is saved without starting another step, so the next step waits for an
            // outside call such as SetTut_10.
            indexTutorial = 9;
            SetTutorialIndex(9);
        }
        else if (indexTutorial == 9)
        {
            indexTutorial = 10;
            SetTutorialIndex(10);
            SetTut_10_1();
        }
        else if (indexTutorial == 10)
        {
            indexTutorial = 11;
            SetTutorialIndex(11);
            SetTut_11_1();
        }
        else if (indexTutorial == 11)
        {
            indexTutorial = 12;
            SetTutorialIndex(12);
            ShowVideoTut_12();
        }
        else if (indexTutorial == 12)
        {
            // After the block shown by SetTut_13, the touch pre-step appears only while
            // CheckTut_14_Pre holds.
            indexTutorial = 13;
            SetTutorialIndex(13);
            if (CheckTut_14_Pre())
            {
                SetTut_14_Pre();
            }
        }
        else if (indexTutorial == 13)
        {
            indexTutorial = 14;
            SetTutorialIndex(14);
            SetTut_14_1();
            
        }
        else if (indexTutorial == 14)
        {
            indexTutorial = 15;
            SetTutorialIndex(15);
            GameScreen.Instance.SpawnEnemyCheckPoint_AfterTutorial();
        }
        else if (indexTutorial == 15)
        {
            indexTutorial = 16;
            SetTutorialIndex(16);
            GameScreen.Instance.SpawnEnemyCheckPoint_AfterTutorial();
        }
        else if(indexTutorial == 16)
        {
            indexTutorial = 17;
            SetTutorialIndex(17);
            SetTut_17_1();
        }
        else if (indexTutorial == 17)
        {
            indexTutorial = 18;
            SetTutorialIndex(18);
            SetTut_18_1();
        }
        else if (indexTutorial == 18)
        {
            indexTutorial = 19;
            SetTutorialIndex(19);
            GameScreen.Instance.SpawnEnemyCheckPoint_AfterTutorial();
        }
        else if (indexTutorial == 19)
        {
            indexTutorial = 20;
            SetTutorialIndex(20);
        }
    }

    #endregion

    #region TUT_TOUCH
    /// <summary>
    /// Hides the touch overlay, then chains to the next step chosen by stage and sub-step. Pairs
    /// with an empty branch, and pairs with no branch at all, end the touch sequence without
    /// starting anything.
    /// </summary>
    public void FinishCur_Touch()
    {
        touchObject.gameObject.SetActive(false);
        if (indexTutorial == 3 && indexTouchTut == 0)
        {
            // SetTut_3_2 still checks chapter unlock, so this chain can also stop here.
            SetTut_3_2();
        }
        else if (indexTutorial == 3 && indexTouchTut == 1)
        {

        }
        else if (indexTutorial == 7 && indexTouchTut == 0)
        {
            SetTut_7_2();
        }
        else if (indexTutorial == 7 && indexTouchTut == 1)
        {
            // Finishing the second stage-7 touch starts the tut_8 block, and its end moves the
            // stage to 8.
            SetTut_8();
        }
        else if (indexTutorial == 8 && indexTouchTut == 0)
        {
            SetTut_8_2();
        }
        else if (indexTutorial == 8 && indexTouchTut == 1)
        {

        }
        else if (indexTutorial == 10 && indexTouchTut == 0)
        {
            // Stage 10 has a single touch, which leads into the tut_11 block.
            SetTut_11();
        }
        else if (indexTutorial == 11 && indexTouchTut == 0)
        {
            SetTut_11_2();
        }
        else if (indexTutorial == 11 && indexTouchTut == 1)
        {
            SetTut_11_3();
        }
        else if (indexTutorial == 11 && indexTouchTut == 2)
        {

        }
        else if (indexTutorial == 11 && indexTouchTut == 100)
        {
            // Sub-step 100 at stage 11 comes from SetTut_12_pre and leads into the tut_12 block.
            SetTut_12();
        }
        else if (indexTutorial == 13 && indexTouchTut == 100)
        {

        }
        else if (indexTutorial == 14 && indexTouchTut == 0)
        {

        }
        else if (indexTutorial == 17 && indexTouchTut == 0)
        {
            Debug.Log("Huong dan ren vu khi");
            SetTut_17_2();
        }
        else if (indexTutorial == 17 && indexTouchTut == 1)
        {
            SetTut_18();
        }
        else if (indexTutorial == 18 && indexTouchTut == 0)
        {
            SetTut_18_2();
        }
        else if (indexTutorial == 18 && indexTouchTut == 1)
        {
            
        }
        
            
    }

    /// <summary>
    /// Hides the overlay without chaining. Resetting indexTouchTut to -1 makes a later
    /// FinishCur_Touch match no branch.
    /// </summary>
    public void FinishCur_Touch_None_Continue()
    {
        touchObject.gameObject.SetActive(false);
        indexTouchTut = -1;
    }

    public void FinishCur_Touch_Skip()
    {
        touchObject_Skip.gameObject.SetActive(false);
     
    }

    /// <summary>
    /// Touch steps share one pattern: they check the exact stage, record the sub-step, show
    /// touchObject, and pass it a Vector3 and a Vector2 for that step.
    /// </summary>
    public void SetTut_3_1()
    {
        if (indexTutorial == 3)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-400, -80, 0), new Vector2(300, 250));
        }
    }

    public void SetTut_3_2()
    {
        // Shown only while Config.GetUnlockChapter(normal difficulty, 0, 1) returns false;
        // otherwise the stage-3 touch chain stops after the first touch.
        if (indexTutorial == 3 && !Config.GetUnlockChapter(Config.CURRENT_DIFFICULT_NORMAL, 0, 1))
        {
            indexTouchTut = 1;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-560, -83, 0), new Vector2(90, 213));
        }
    }

    /// <summary>
    /// CheckTut_4 to CheckTut_7 are true only at the one stage that the matching SetTut_N accepts.
    /// </summary>
    public bool CheckTut_4()
    {
        if (indexTutorial == 3)
        {
            return true;
        }
        return false;
    }

    public void SetTut_4()
    {
        if (indexTutorial == 3)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_4;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_5()
    {
        if (indexTutorial == 4)
        {
            return true;
        }
        return false;
    }

    public void SetTut_5()
    {
        if (indexTutorial == 4)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_5;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_6()
    {
        if (indexTutorial == 5)
        {
            return true;
        }
        return false;
    }

    public void SetTut_6()
    {
        if (indexTutorial == 5)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_6;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_7()
    {
        if (indexTutorial == 6)
        {
            return true;
        }
        return false;
    }

    public void SetTut_7()
    {
        if (indexTutorial == 6)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_7;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public void SetTut_7_1()
    {
        if (indexTutorial == 7)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-566, -272, 0), new Vector2(58, 58));
        }
    }

    public void SetTut_7_2()
    {
        if (indexTutorial == 7)
        {
            indexTouchTut = 1;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(452, 180, 0), new Vector2(138, 58));
        }
    }

    public void SetTut_8()
    {
        if (indexTutorial == 7)
        {
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_8;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public void SetTut_8_1()
    {
        if (indexTutorial == 8)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-584.4f, 320, 0), new Vector2(73, 73));
        }
    }

    public void SetTut_8_2()
    {
        if (indexTutorial == 8)
        {
            indexTouchTut = 1;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(493.4f, -298f, 0), new Vector2(138, 58));
        }
    }

    /// <summary>
    /// From CheckTut_9 onward, the checks use &lt;= instead of ==, so a step counts as due at its
    /// own stage or at any earlier one.
    /// </summary>
    public bool CheckTut_9()
    {
        if (indexTutorial <= 8)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// SetTut_9 and the later guarded hoithoai setters accept any earlier stage and first pull
    /// indexTutorial up to their own stage.
    /// </summary>
    public void SetTut_9()
    {
        if (indexTutorial <= 8)
        {
            // Example: at stage 5 this sets 8, so when the tut_9 block ends, Finish_CurHoiThoai
            // takes the stage-8 branch and saves 9.
            indexTutorial = 8;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_9;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_10()
    {
        if (indexTutorial <= 9)
        {
            return true;
        }
        return false;
    }

    public void SetTut_10()
    {
        if (indexTutorial <= 9)
        {
            indexTutorial = 9;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_10;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public void SetTut_10_1()
    {
        if (indexTutorial == 10)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-328, -272, 0), new Vector2(70, 70));
        }
    }

    public void SetTut_11()
    {
        if (indexTutorial <= 10)
        {
            indexTutorial = 10;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_11;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public void SetTut_11_1()
    {
        if (indexTutorial == 11)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-156, -205f, 0), new Vector2(192, 77));
        }
    }

    public void SetTut_11_2()
    {
        if (indexTutorial == 11)
        {
            indexTouchTut = 1;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-584.4f, 320, 0), new Vector2(73, 73));
        }
    }

    public void SetTut_11_3()
    {
        if (indexTutorial == 11)
        {
            indexTouchTut = 2;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(493.4f, -298f, 0), new Vector2(138, 58));
        }
    }

    public bool CheckTut_12()
    {
        if (indexTutorial <= 11)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts a touch marked with sub-step 100 and sets the stage to 11. FinishCur_Touch then
    /// matches (11, 100) and opens the tut_12 block.
    /// </summary>
    public void SetTut_12_pre()
    {
        if (indexTutorial <= 11)
        {
            indexTutorial = 11;
            indexTouchTut = 100;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-572.8f, 294f, 0), new Vector2(73, 73));
        }
    }

    /// <summary>
    /// Has no stage guard: it shows tut_12 whatever indexTutorial holds, and its end takes
    /// whichever Finish branch matches the current stage.
    /// </summary>
    public void SetTut_12()
    {
        indexHoiThoaiTut = 0;
        infoTutorial_Cur = infoTutorial.tut_12;

        SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
    }

    /// <summary>
    /// Reached when the stage-11 block ends. The video object stays up until TouchSkipVideo hides
    /// it.
    /// </summary>
    public void ShowVideoTut_12()
    {
        videoTut.gameObject.SetActive(true);
        videoTut.SetShowObj_1();
    }

    public void TouchSkipVideo()
    {
        videoTut.gameObject.SetActive(false);
        // CancelInvoke stops any Invoke calls still pending on the video component before the
        // tut_13 block starts.
        videoTut.CancelInvoke();
        SetTut_13();
    }

    /// <summary>
    /// Clamps the stage to 12, so finishing tut_13 moves it to 13 and may show the stage-14
    /// pre-step.
    /// </summary>
    public void SetTut_13()
    {
        if (indexTutorial <= 12)
        {
            indexTutorial = 12;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_13;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }
    /// <summary>
    /// True at stage 13 or earlier while Config.GetUnlockChapter(normal difficulty, 0, 4) returns
    /// false.
    /// </summary>
    public bool CheckTut_14_Pre()
    {
        if (indexTutorial <= 13 && !Config.GetUnlockChapter(Config.CURRENT_DIFFICULT_NORMAL, 0, 4))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Has no guard and always sets stage 13 with sub-step 100. FinishCur_Touch has an empty branch
    /// for this pair, so it only hides the overlay.
    /// </summary>
    public void SetTut_14_Pre()
    {
        indexTutorial = 13;
        indexTouchTut = 100;
        touchObject.gameObject.SetActive(true);
        touchObject.SetTouch(new Vector3(-6f, -86, 0), new Vector2(90, 213));
    }

    public bool CheckTut_14()
    {
        if (indexTutorial <= 13)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always sets stage 13 before showing tut_14, so finishing the block moves to 14 and starts
    /// SetTut_14_1.
    /// </summary>
    public void SetTut_14()
    {
        indexTutorial = 13;
        indexHoiThoaiTut = 0;
        infoTutorial_Cur = infoTutorial.tut_14;

        SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
    }

    /// <summary>
    /// The (14, 0) touch matches an empty branch in FinishCur_Touch. The stage then advances only
    /// when an outside call starts SetTut_15.
    /// </summary>
    public void SetTut_14_1()
    {
        if (indexTutorial == 14)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(493.4f, -298f, 0), new Vector2(138, 58));
        }
    }

    public bool CheckTut_15()
    {
        if (indexTutorial <= 14)
        {
            return true;
        }
        return false;
    }

    public void SetTut_15()
    {
        if (indexTutorial <= 14)
        {
            indexTutorial = 14;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_15;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_16()
    {
        if (indexTutorial <= 15)
        {
            return true;
        }
        return false;
    }

    public void SetTut_16()
    {
        if (indexTutorial <= 15)
        {
            indexTutorial = 15;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_16;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_17()
    {
        if (indexTutorial <= 16)
        {
            return true;
        }
        return false;
    }

    public void SetTut_17()
    {
        if (indexTutorial <= 16)
        {
            indexTutorial = 16;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_17;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    /// <summary>
    /// Stage-17 touches chain: the first leads to SetTut_17_2, and the second starts the tut_18
    /// block, which moves the stage to 18.
    /// </summary>
    public void SetTut_17_1()
    {
        if (indexTutorial == 17)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-441, -272, 0), new Vector2(70, 70));
        }
    }

    public void SetTut_17_2()
    {
        if (indexTutorial == 17)
        {
            indexTouchTut = 1;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(395, -129 , 0), new Vector2(272, 58));
        }
    }

    public void SetTut_18()
    {
        if (indexTutorial <= 17)
        {
            indexTutorial = 17;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_18;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    /// <summary>
    /// Stage-18 touches: the first leads to SetTut_18_2, and the second matches an empty branch and
    /// ends the chain.
    /// </summary>
    public void SetTut_18_1()
    {
        if (indexTutorial == 18)
        {
            indexTouchTut = 0;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(-584.4f, 320, 0), new Vector2(73, 73));
        }
    }

    public void SetTut_18_2()
    {
        if (indexTutorial == 18)
        {
            indexTouchTut = 1;
            touchObject.gameObject.SetActive(true);
            touchObject.SetTouch(new Vector3(493.4f, -298f, 0), new Vector2(138, 58));
        }
    }

    public bool CheckTut_19()
    {
        if (indexTutorial <= 18)
        {
            return true;
        }
        return false;
    }

    public void SetTut_19()
    {
        if (indexTutorial <= 18)
        {
            indexTutorial = 18;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_19;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }

    public bool CheckTut_20()
    {
        if (indexTutorial <= 19)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Last block. Finishing it at stage 19 saves 20, which matches no branch of
    /// Finish_CurHoiThoai.
    /// </summary>
    public void SetTut_20()
    {
        if (indexTutorial <= 19)
        {
            indexTutorial = 19;
            indexHoiThoaiTut = 0;
            infoTutorial_Cur = infoTutorial.tut_20;

            SetShowInfoTutorial_HoiThoai(infoTutorial_Cur.hoithoai[indexHoiThoaiTut]);
        }
    }
    #endregion
    #endregion
}
