/*
 * Drives a full-screen black Image overlay that hides screen changes. Each public method starts a
 * coroutine on this component, and most of those coroutines ramp imageBlack's alpha from 0 to 1,
 * call UIManager.Instance.InactiveAll(), optionally activate a panel or move the main camera, ramp
 * alpha back to 0 and then deactivate this GameObject. Unity cannot start a coroutine on an
 * inactive GameObject, and Awake hides this one, so callers must activate it before calling any
 * method here. imageBlack's alpha, the two labels and CanPlay are shared by all coroutines, so two
 * coroutines running at once overwrite each other's alpha every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public static FadeManager Instance;
    public Image imageBlack;
    /// <summary>
    /// Both camera-changing entry points clear this. The faded camera path sets it back to true
    /// once the overlay drops below half opacity.
    /// </summary>
    public bool CanPlay;
    public Text TextLabel;
    public Text TextLabel2;
    /// <summary>
    /// Each frame adds Time.fixedDeltaTime / fadInOrOutTime to a ramp's progress, so the length of
    /// a ramp is counted in frames, not seconds. For example, a fixedDeltaTime of 0.02 with 0.5
    /// here gives a step of 0.04, so a ramp takes 25 frames whatever the real frame time.
    /// </summary>
    public float fadInOrOutTime = 0.5f;


	private void Awake()
	{
		// Registers the singleton and hides the overlay at startup. The object stays inactive
		// until a caller activates it for a transition.
		Instance = this;
		this.gameObject.SetActive(false);
	}

	public void ActiveThisWithFaddingEffect_andChangeCamera(GameObject panel, float pCameraWidth,Vector3 pCameraRotation,Vector3 pCameraPosition)
    {
        CanPlay = false;
        this.StartCoroutine(FadingEffect_andChangeCamera(panel, pCameraWidth, pCameraRotation, pCameraPosition));
    }
    public void ActiveThisWithFaddingEffect(GameObject panel)
	{
		this.StartCoroutine(FadingEffect(panel));
	}

	public void ActiveThisWithFaddingEffectShowingText(GameObject panel, string pText, string pText2)
	{
		this.StartCoroutine(FadingEffectShowingText(panel, pText, pText2));
	}

	public void ActiveThisWithFaddingEffectSlow()
	{
		this.StartCoroutine(FadingEffectSlow(null));
	}

	public void ActiveThisWithoutFaddingEffect(GameObject panel)
	{
		this.StartCoroutine(ActivateWithoutFade(panel));
	}

	public void ActiveThisWithoutFaddingEffect_andChangeCamera(GameObject panel, float pCameraWidth, Vector3 pCameraRotation, Vector3 pCameraPosition)
    {
        CanPlay = false;
        this.StartCoroutine(ActivateWithoutFade_andChangeCamera(panel,pCameraWidth,pCameraRotation,pCameraPosition));
    }


    public void Fade(float pDuration)
    {
        this.StartCoroutine(FadeCoroutine(pDuration));
    }

	public void FadeShowingText(float pDuration, string pText, string pText2)
	{
		this.StartCoroutine(FadeCoroutine(pDuration, pText, pText2));
	}

	/// <summary>
	/// Starts fully opaque with both labels shown in opaque white and waits pDuration. It then
	/// fades the black and the text out together by copying the overlay's alpha into each label
	/// every frame, and finally hides the labels and the fader.
	/// </summary>
	IEnumerator FadeCoroutine(float pDuration, string pText, string pText2)
	{
        float count = 0;

		imageBlack.color = new Color(0, 0, 0, 1.0f);
		TextLabel.gameObject.SetActive(true);
		TextLabel.text = pText;
		TextLabel.color = new Color(1, 1, 1, 1);
		TextLabel2.gameObject.SetActive(true);
		TextLabel2.text = pText2;
		TextLabel2.color = new Color(1, 1, 1, 1);
		yield return new WaitForSeconds(pDuration);
		while (count < 1.0f)
		{
            count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, 1.0f - count);
			TextLabel.color = new Color(1, 1, 1, imageBlack.color.a);
			TextLabel2.color = new Color(1, 1, 1, imageBlack.color.a);
			yield return null;
		}
		TextLabel.gameObject.SetActive(false);
		TextLabel2.gameObject.SetActive(false);
		// Deactivating the GameObject stops this coroutine, so the yield after this line is never
		// resumed.
		this.gameObject.SetActive(false);
		yield return null;
	}
    IEnumerator FadeCoroutine(float pDuration)
    {
        float count = 0;

        // The overlay holds opaque black for pDuration seconds, fades out, and the fader is hidden.
        imageBlack.color = new Color(0, 0, 0, 1.0f - count);
        yield return new WaitForSeconds(pDuration);
        while (count < 1.0f)
        {
            count += Time.fixedDeltaTime / fadInOrOutTime;
            imageBlack.color = new Color(0, 0, 0, 1.0f - count);
            yield return null;
        }
        this.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Follows the same ramp-in, reset and ramp-out sequence as FadingEffect, plus a 0.15-second
    /// hold on full black after the reset. Its only call site passes null, so only the UIManager
    /// reset happens under the overlay.
    /// </summary>
    IEnumerator FadingEffectSlow(GameObject panel)
	{
		float count = 0;
		while (count < 1.0f)
		{
            count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, count);
			yield return null;
		}
		UIManager.Instance.InactiveAll();

		if (panel != null)
		{
			panel.SetActive(true);
		}
		count = 0;
        yield return new WaitForSeconds(0.15f);
		while (count < 1.0f)
		{
            count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, 1.0f - count);
			yield return null;
		}

		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Fades the labels in together with the black, so text and overlay share one alpha. It pauses
    /// 0.3 seconds on the opaque screen after the UI reset, then fades everything out before hiding
    /// the labels and the fader.
    /// </summary>
    IEnumerator FadingEffectShowingText(GameObject panel, string pText, string pText2)
	{
		TextLabel.gameObject.SetActive(true);
		TextLabel.text = pText;
		TextLabel.color = new Color(1, 1, 1, 0);
		TextLabel2.gameObject.SetActive(true);
		TextLabel2.text = pText2;
		TextLabel2.color = new Color(1, 1, 1, 0);
		float count = 0;

		while (count < 1.0f)
		{
            count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, count);
			TextLabel.color = new Color(1, 1, 1, imageBlack.color.a);
			TextLabel2.color = new Color(1, 1, 1, imageBlack.color.a);

			yield return null;
		}

		UIManager.Instance.InactiveAll();

        yield return new WaitForSeconds(0.3f);

		if (panel != null)
		{
			panel.SetActive(true);
		}

		count = 0;

		while (count < 1.0f)
		{
            count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, 1.0f - count);
			TextLabel.color = new Color(1, 1, 1, imageBlack.color.a);
			TextLabel2.color = new Color(1, 1, 1, imageBlack.color.a);

			yield return null;
		}

		TextLabel.gameObject.SetActive(false);
		TextLabel2.gameObject.SetActive(false);

		this.gameObject.SetActive(false);
	}

	IEnumerator FadingEffect(GameObject panel)
	{
		float count = 0;

		while (count < 1.0f)
		{
			count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, count);
			yield return null;
		}

		// InactiveAll runs only after the first loop has pushed alpha to at least 1, so the panel
		// swap happens behind an opaque overlay.
		UIManager.Instance.InactiveAll();

		if (panel != null)
		{
			panel.SetActive(true);
		}

		count = 0;

		while (count < 1.0f)
		{
            count += Time.fixedDeltaTime / fadInOrOutTime;
			imageBlack.color = new Color(0, 0, 0, 1.0f - count);
			yield return null;
		}

		this.gameObject.SetActive(false);
	}
    IEnumerator FadingEffect_andChangeCamera(GameObject panel, float pCameraWidth, Vector3 pCameraRotation, Vector3 pCameraPosition)
    {
        float count = 0;

        while (count < 1.0f)
        {
            count += Time.fixedDeltaTime / fadInOrOutTime;
            imageBlack.color = new Color(0, 0, 0, count);
            yield return null;
        }

        UIManager.Instance.InactiveAll();


        // Both waits, 0.25 seconds before moving the camera and 0.1 seconds before enabling the
        // panel, happen on full black, so the camera jump is not seen.
        yield return new WaitForSeconds(0.25f);
        // Camera.main is the first enabled camera tagged MainCamera. orthographicSize only changes
        // the view if that camera is orthographic.
        Camera.main.orthographicSize = pCameraWidth;
        Camera.main.transform.localEulerAngles = pCameraRotation;
        Camera.main.transform.localPosition = pCameraPosition;

        yield return new WaitForSeconds(0.1f);
        if (panel != null)
        {
            panel.SetActive(true);
        }

        count = 0;

        while (count < 1.0f)
        {
            count += Time.fixedDeltaTime / fadInOrOutTime;
            imageBlack.color = new Color(0, 0, 0, 1.0f - count);
            // This fires once, on the first frame that alpha falls below 0.5. With the 0.04 step
            // from the fadInOrOutTime example, that is the 13th frame of the fade-out, when count
            // reaches 0.52.
            if (imageBlack.color.a < 0.5f && !CanPlay)
            {
                CanPlay = true;
            }
            yield return null;
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches without any fade. Every step runs synchronously inside StartCoroutine, before the
    /// single yield, and deactivating the object also stops any other fade coroutine still running
    /// on it.
    /// </summary>
    IEnumerator ActivateWithoutFade(GameObject panel)
	{
		// Zeroing alpha keeps the overlay from showing the last state of a stopped fade when the
		// object is next activated.
		imageBlack.color = new Color(0, 0, 0, 0.0f);

		UIManager.Instance.InactiveAll();

		if (panel != null)
		{
			panel.SetActive(true);
		}
		this.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Instant counterpart of FadingEffect_andChangeCamera. It resets the UI, applies size,
    /// rotation and position to Camera.main, and activates the panel synchronously within
    /// StartCoroutine.
    /// </summary>
    IEnumerator ActivateWithoutFade_andChangeCamera(GameObject panel, float pCameraWidth, Vector3 pCameraRotation, Vector3 pCameraPosition)
    {
        imageBlack.color = new Color(0, 0, 0, 0.0f);

        UIManager.Instance.InactiveAll();
        Camera.main.orthographicSize = pCameraWidth;
        Camera.main.transform.localEulerAngles = pCameraRotation;
        Camera.main.transform.localPosition = pCameraPosition;

        if (panel != null)
        {
            panel.SetActive(true);
        }
        this.gameObject.SetActive(false);
        yield return null;
    }
}
