/*
 * Holds process-wide game state in one lazily created plain C# object. It is not a MonoBehaviour
 * and lives in a static field, so its values survive scene loads and reset only when the
 * application restarts. The fields are per-step progress flags, selected item indices and stored
 * X/Y offsets, and any code can read or write them through Instance.
 */
using UnityEngine;

public class GameManager
{
    #region Singleton
    /// <summary>
    /// The object is created on first access, so the first read of any field gets the initial
    /// values declared below.
    /// </summary>
    public static GameManager Instance
    {
        get 
        {
            if (GameManager.instance == null) 
            {
                GameManager.instance = new GameManager();
            }
            return GameManager.instance;
        }
    }
    private static GameManager instance;

    /// <summary>
    /// The constructor is private, so the only instance is the one Instance hands out.
    /// </summary>
    private GameManager()
    {
    }
    #endregion

    public Vector3 v_LastPosition = Vector3.zero, v_CurrentPosition = Vector3.zero;
    public string s_DialogObjectName = string.Empty;

    #region Booleans
    public bool b_FirstTimeGame = false;
    public bool b_IsFirstTime = false;
    public bool b_ratingDialogShown = false;

    public bool b_OneDirtDone = false;
    public bool b_TwoDirtDone = false;
    public bool b_ThreeDirtDone = false;
    public bool b_FourDirtDone = false;
    public bool b_FiveDirtDone = false;
    public bool b_SixDirtDone = false;
    public bool b_DirstCompleted = false;

    public bool b_SecondTyreDone = false;
    public bool b_ThirdTyreDone = false;
    public bool b_FirstTyreDone = false;
    public bool b_AllTyreDone = false;

    public bool b_SoapFirstPos = false;
    public bool b_SoapCompleted = false;
    public bool b_SoapUpdateStopper = false;


    public bool b_WaterShowerDone = false;
    public bool b_WaterShowerFirst = false;
    public bool b_WaterCompleted = false;

    public bool b_TowelDone = false;
    public bool b_TowelCompleted = false;

    public bool b_ShinerDone = false;
    public bool b_ShinerCompleted = false;

    public bool b_CrackFirstDone = false;
    public bool b_CrackSecondDone = false;
    public bool b_AllCrackDone = false;
    public bool b_ExitDialogEnable;

    public bool b_BtnEnabled = false;
    #endregion
    #region Integers
    /// <summary>
    /// Most indices start at 1, but add-on, light and background start at 0. i_SelectedSmiley has
    /// no initializer, so it also starts at 0.
    /// </summary>
    public int i_TruckNo = 1, i_TruckColorNo = 3;
    public int i_SelectedCar = 1, i_SelectedColor = 1, i_SelectedTyre = 1;
    public int i_SelectedSticker = 1,i_SelectedAddon = 0, i_SelectedLight = 0, i_SelectedSmiley,i_SelectedBg = 0;
    #endregion
    #region Floates
    public float f_StickerX = 0, f_StickerY = 0;
    public float f_SmileyX = 0, f_SmileyY = 0;
    public float f_AddonX = 0, f_AddonY = 0;
    public float f_SoapDummyValue = 0, f_ShowerDummyValue = 0;
    public bool isCarrotEnabled = false;
    public GameObject HandObject;
    public bool itemselect = false;
    public int Character = 0;
    #endregion
}
