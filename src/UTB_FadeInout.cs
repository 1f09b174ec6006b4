/*
 * Fades the Image on this object up to full opacity and back down again. FadeInAndOut starts a
 * coroutine that raises alpha to 1 over half the given time, holds for 0.5 seconds, then lowers it
 * to 0 over the other half. The running value is kept in the alpha field, so it carries from one
 * call to the next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UTB_FadeInout : MonoBehaviour {

    private Image image;
    private float alpha = 0f;

	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void FadeIn(float time)
    {
        
    }

    public void FadeOut(float time)
    {
        
    }

    public void FadeInAndOut(float time)
    {
        StartCoroutine(StartFadeInOut(time));
    }

    IEnumerator StartFadeInOut(float time)
    {
        while (true)
        {
            // The rate is 1 / (time / 2) per second. For example, time 2 gives 1 per second, so
            // each half lasts about one second.
            alpha += (1f / (time / 2f)) * Time.deltaTime;
            Color clr = image.color;
            clr.a = alpha;
            image.color = clr;
            yield return new WaitForEndOfFrame();
            // Only the image colour is clamped here. The alpha field keeps any overshoot past 1,
            // and the fade-out starts from that value.
            if (image.color.a >= 1f)
            {
                Color cl = image.color;
                cl.a = 1f;
                image.color = cl;
                break;
            }
        }
        yield return new WaitForSeconds(0.5f);

        while(true)
        {
            
            alpha -= (1f / (time / 2f)) * Time.deltaTime;
            Color clr = image.color;
            clr.a = alpha;
            image.color = clr;
            yield return new WaitForEndOfFrame();
            // The loop stops once the image's alpha reaches 0, and the image is then set to
            // exactly 0.
            if (image.color.a <= 0f)
            {
                Color cl = image.color;
                cl.a = 0f;
                image.color = cl;
                break;
            }
        }
        yield return new WaitForSeconds(0f);
    }

}
