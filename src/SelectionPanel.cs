using UnityEngine;
using UnityEngine.UI;

public class SelectionPanel : MonoBehaviour {

    public Sprite FirstBg;
    public SpriteRenderer Bg;
    
    public void OnImageClick(int imgNo)
    {
        // Set these before the panel switch, because PlayPanel reads the flag and Character when it
        // is enabled.
        GameplayManager.Instance.isGameStarted = true;
        Bg.sprite = FirstBg;
        GameManager.Instance.Character = imgNo;
        // Switch to Game screen
        UIManager.Instance.ActivePanelForThisKeyWithoutFadding("Play");
        GridManager.Instance.mainPanelButtonClicked(0);
        MobileAds.NeedInterstitial();
        Randomizer.randomizer.Create();

    }
}
