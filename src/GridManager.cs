using UnityEngine;

/// <summary>
/// Shows the item grid of the main-panel button that was clicked, and leads back from the play
/// screen.
/// </summary>
public class GridManager : MonoBehaviour
{
    public static GridManager Instance;

    public GameObject[] grids;

    void Awake()
    {
        Instance = this;
    }

    public void mainPanelButtonClicked(int index)
    {
        for (int i = 0; i < grids.Length; i++)
        {
            grids[i].SetActive(i == index);
        }
    }

    public void BackButtonClicked()
    {
        UIManager.Instance.ActivePanelForThisKeyWithoutFadding("Selection");
    }
}
