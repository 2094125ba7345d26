/*
 * Maps string keys to panel GameObjects and switches the visible panel, handing most switches to
 * FadeManager. Awake publishes the static Instance that other scripts call, and Start hides every
 * panel before asking for "Selection". Each lookup takes the first list entry whose key matches,
 * and an unknown key throws. GetCurrentPanelKey reports the first active panel in list order, or
 * an empty string when none is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is ready before the Start methods that use it.
    /// </summary>
    public static UIManager Instance;

    [Serializable]
    public class PanelDetail
    {
        public string key;
        public GameObject panel;
    }

    public List<PanelDetail> listOfPanels;

    public static bool restart;

    public string CurrentPanel, NextPanel;
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Every panel is hidden before Selection is requested, so panels left active in the scene
        // do not stay visible.
        InactiveAll();
        ActivePanelForThisKeyWithoutFadding("Selection");
        System.GC.Collect();
        // Asks for rendering at 60 frames per second.
        Application.targetFrameRate = 60;
        System.GC.Collect();
    }

    public GameObject GetPanelGameobject(string key)
    {
        // List.Find returns the first entry whose key is equal by case-sensitive ordinal
        // comparison, or null, so a duplicate key resolves to the earlier entry.
        PanelDetail tempPanelDetail = listOfPanels.Find(delegate (PanelDetail temp)
        {
            return temp.key.Equals(key);
        });
        if (tempPanelDetail != null)
        {
            return tempPanelDetail.panel;
        }
        else
        {
            throw new Exception("key does not exist");
        }
    }

    public string GetCurrentPanelKey()
    {
        // Stays empty if no panel is active; with several active panels, the one listed first
        // wins.
        string _key = string.Empty;
        foreach (PanelDetail pd in listOfPanels)
        {
            if (pd.panel.activeSelf)
            {
                _key = pd.key;
                break;
            }
        }
        Debug.Log("current panel is " + _key);

        return _key;
    }


    /// <summary>
    /// Turns the panel on directly, without FadeManager, and leaves every other panel as it is.
    /// </summary>
    public void ActivatePanel(string key)
    {
        PanelDetail tempPanelDetail = listOfPanels.Find(delegate (PanelDetail temp)
        {
            return temp.key.Equals(key);
        });
        if (tempPanelDetail != null)
        {
            tempPanelDetail.panel.SetActive(true);
        }
        else
        {
            throw new Exception("key does not exist");
        }
    }

    public void DeactivatePanel(string key)
    {
        // An unknown key throws inside GetPanelGameobject.
        GetPanelGameobject(key).SetActive(false);
    }

    public void ActivePanelForThisKeyWithFadding(string key)
    {
        PanelDetail tempPanelDetail = listOfPanels.Find(delegate (PanelDetail temp)
        {
            return temp.key.Equals(key);
        });
        if (tempPanelDetail != null)
        {

            // The FadeManager object is switched on before it is handed the panel, as on the
            // non-fading path.
            FadeManager.Instance.gameObject.SetActive(true);
            FadeManager.Instance.ActiveThisWithFaddingEffect(tempPanelDetail.panel);
        }
        else
        {
            throw new Exception("key does not exist" + key);
        }
    }
    public void ActivePanelForThisKeyWithoutFadding(string key)
    {
        PanelDetail tempPanelDetail = listOfPanels.Find(delegate (PanelDetail temp)
        {
            return temp.key.Equals(key);
        });
        if (tempPanelDetail != null)
        {

            FadeManager.Instance.gameObject.SetActive(true);
            FadeManager.Instance.ActiveThisWithoutFaddingEffect(tempPanelDetail.panel);
        }
        else
        {
            throw new Exception("key does not exist" + key);
        }

    }

    /// <summary>
    /// Sets the fade image to opaque black (alpha 1), then passes the duration on to Fade.
    /// </summary>
    public void StartBlackAndFade(float pDuration)
    {
        FadeManager.Instance.gameObject.SetActive(true);
        FadeManager.Instance.GetComponent<Image>().color = new Color(0, 0, 0, 1);
       
        FadeManager.Instance.Fade(pDuration);
    }

    public void InactiveAllWithFaddingEffect()
    {
        FadeManager.Instance.gameObject.SetActive(true);
        // Passes null, so no panel is named for activation.
        FadeManager.Instance.ActiveThisWithFaddingEffect(null);

    }

    public void InactiveAllWithFaddingEffect_andChangeCamera(string key, float pCameraWidth, Vector3 pCameraRotation, Vector3 pCameraPosition)
    {
        FadeManager.Instance.gameObject.SetActive(true);
        FadeManager.Instance.ActiveThisWithFaddingEffect_andChangeCamera(null, pCameraWidth, pCameraRotation, pCameraPosition);

    }

    public void InactiveAll()
    {
        foreach (PanelDetail pd in listOfPanels)
        {
            // Entries with no panel assigned are skipped.
            if (pd.panel != null)
            {
                pd.panel.SetActive(false);
            }
        }
    }

    void ActiveAll()
    {
        foreach (PanelDetail pd in listOfPanels)
        {
            pd.panel.SetActive(true);
        }
    }
}
