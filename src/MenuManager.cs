using UnityEngine;
using UnityEngine.UI;


public class MenuManager : MonoBehaviour {

    public static int ImageNo = 0;

    // Start is called before the first frame update
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {

    }

	public void Playbtn()
	{
        // Goes straight to the "Selection" panel without a fade. An unknown key throws.
        UIManager.Instance.ActivePanelForThisKeyWithoutFadding ("Selection");
    }
	public void Sharebtn()
	{
        GameSettings.instance.Share(GameSettings.instance.sharedTexture);
    }
	public void RateUsbtn()
	{
        GameSettings.instance.Rate();
    }

}
