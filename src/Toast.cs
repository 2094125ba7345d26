using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// when editing this in edit mode, we want to see changes right away
[ExecuteInEditMode]
// we want there to be no over-chaging when adding more than one Toast
[DisallowMultipleComponent]
// we must need this two in order to run
[RequireComponent (typeof (Image))]
[RequireComponent (typeof (CanvasGroup))]
public class Toast : MonoBehaviour {

    private static                    Toast             instance;
    private                           bool              ready;
    [SerializeField] [TextArea] private string          message;
    private                           Text              toastText;
    private                           CanvasGroup       canvasGroup;
    private                           Image             toastImage;
    private                           int               toastDuration = 2;
    [SerializeField]
    private                           int               fontSize      = 32;
    [SerializeField]
    private                           Color             toastColor    = Color.black;
    [SerializeField]
    private                           Color             fontColor     = Color.white;

    /// <summary>
    /// The instance is set in Start, so Show calls made before this Toast starts only print a
    /// message.
    /// </summary>
    private void Start () {
        instance = this;
    }

    // call this and the toast message will show
    public static void Show (string s,
                             int duration) {
        if (instance) {
            instance.ShowToast (s, duration);
        } else {
            print ("There is no toast object in the scene.");
        }
    }

    private void ShowToast (string s,
                            int duration) {
        message = s;
        transform.SetAsLastSibling ();
        toastDuration = duration;
        // A visible toast is restarted from zero alpha with the new text and duration.
        if (canvasGroup.alpha > 0f) {
            // Stopping by name only works because the coroutine was started by name.
            StopCoroutine ("MakeToast");
        }
        StartCoroutine ("MakeToast");
    }

    // asynchronously show the toast
    private IEnumerator MakeToast () {
        toastText.text = message;
        //make toast In

        canvasGroup.alpha = 0;
        // 20 steps of 0.05 reach full alpha. Each step waits at least 0.01 s of real time, so the
        // fade-in takes about 0.2 s or longer.
        while (canvasGroup.alpha < 1) {
            canvasGroup.alpha += 0.05f;
            // wait 10 milliseconds
            yield return new WaitForSecondsRealtime (0.01f);
        }

        // stay in 1 alpha for a given toastDuration
        yield return new WaitForSecondsRealtime (toastDuration);
        // make toast Out
        while (canvasGroup.alpha > 0) {
            canvasGroup.alpha -= 0.05f;
            // wait 10 milliseconds
            yield return new WaitForSecondsRealtime (0.01f);
        }
    }


    // customise the toast on the editor
    private void LateUpdate () {
        // Runs in edit mode too, since the class has [ExecuteInEditMode]. Setup happens once, on
        // the first LateUpdate.
        if (!ready) {
            ready = true;
            
            // setup the Canvas Group
            canvasGroup = GetComponent<CanvasGroup> ();
            toastImage = GetComponent<Image> ();
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            canvasGroup.alpha = 0;

            // the disposable text
            toastText = transform.GetChild (0).GetComponent<Text> ();
            transform.SetAsLastSibling ();
        }
        // Reapplied every frame, so changes made in the inspector show up at once.
        toastText.text = message;
        toastText.fontSize = fontSize;
        toastText.color = fontColor;
        toastImage.color = toastColor;
    }
}
