/*
 * Alternates between Goon1 and Goon2 each time the animation on the "ColourChangeTimer" object
 * finishes, then replays that animation, so the swap repeats for as long as the scene runs.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dAnimatedSprite))]

public class TutorialsColourChangeController : TutorialsBaseController {
    private tk2dAnimatedSprite _colourChangeTimer;
    public GameObject Goon1;
    public GameObject Goon2;
	
	// Use this for initialization
	void Start () {
        TransitionHelper.FadeIn();
        _colourChangeTimer = GameObject.Find("ColourChangeTimer").GetComponent<tk2dAnimatedSprite>();
        _colourChangeTimer.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(OnAnimationComplete);
        Counter = 0;
	}

    public void OnAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
    {
        Debug.Log("Colour change timer complete!");
        // Whichever goon is active gets hidden and the other shown; if neither is active, Goon1 is
        // shown.
        if (Goon1.activeInHierarchy)
        {
            Goon1.SetActive(false);
            Goon2.SetActive(true);
        }
        else
        {          
            Goon1.SetActive(true);
            Goon2.SetActive(false);
        }
        _colourChangeTimer.Play();
    }
	
	// Update is called once per frame
	void Update () {
		Counter++;
	}
}
