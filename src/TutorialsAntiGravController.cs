/*
 * Loops an animated anti-gravity demo in which a hand slides Goon1 right, then up, and merge
 * objects appear. The steps chain through HOTween OnComplete callbacks (MoveHandIn →
 * SlideGoonRight → SlideGoonUp → Merge), with the hand tweens running alongside the goon tweens.
 * Merge starts MergeCount, which Update advances once per frame. At 65 it hides the merge objects
 * and goons, and at 150 it restores them, resets positions and restarts the chain.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TutorialsAntiGravController : TutorialsBaseController {

	// Use this for initialization
	void Start () {
        TransitionHelper.FadeIn();
		ResetAllPositions();
		// -1 means no merge countdown is running.
		MergeCount = -1;
		Counter = 0;
	}
	
	// Update is called once per frame
	void Update () {
			if (Counter == 0)
			{
				MoveHandIn();
			}
			if (MergeCount > -1)
			{
				MergeCount++;
				if (MergeCount == 65)
				{
					Merge1_1.SetActive(false);
					Merge1_2.SetActive(false);
					Goon1.SetActive(false);
					Goon2.SetActive(false);
				}
				if (MergeCount == 150)
				{
					// Counter is set to 0 but incremented to 1 at the end of this same Update, so
					// the Counter == 0 branch won't call MoveHandIn again on the next frame.
					Counter = 0;
					MergeCount = -1;
					Goon1.SetActive(true);
					Goon2.SetActive(true);
					ResetAllPositions();
					MoveHandIn();
				}
			}
		Counter++;
	}
	
	public GameObject Goon1;
	public GameObject Goon2;

	
	void MoveHandIn()
	{
		TweenParms parms = new TweenParms();
        parms.Prop("position", new Vector3(16.87f,-83.11f,-49f));
        parms.OnComplete(new TweenDelegate.TweenCallback(SlideGoonRight));        
        hot1 = HOTween.To(Hand.transform, 0.5f, parms);
	}
	
	void SlideGoonRight()
	{
        TweenParms parms = new TweenParms();
        parms.Prop("position", new Vector3(32.24f,-63.53f,-10)).Delay(1);
        parms.OnComplete(new TweenDelegate.TweenCallback(SlideGoonUp));
        hot2 = HOTween.To(Goon1.transform, 0.5f, parms);
		
		TweenParms parms2 = new TweenParms();
        parms2.Prop("position", new Vector3(34.57f,-83.11f,-49f)).Delay(1);
        	hot3 = HOTween.To(Hand.transform, 0.5f, parms2);
	}
	
	void SlideGoonUp()
	{
        TweenParms parms = new TweenParms();
        parms.Prop("position", new Vector3(32.24f,-21.22f,-10));
        parms.OnComplete(new TweenDelegate.TweenCallback(Merge));
        hot2 = HOTween.To(Goon1.transform, 0.5f, parms);
		
		TweenParms parms2 = new TweenParms();
        parms2.Prop("position", new Vector3(34.57f,-147f,-49f));
        hot3 = HOTween.To(Hand.transform, 0.5f, parms2);
	}
	
	void Merge()
	{
		Merge1_1.SetActive (true);
		Merge1_2.SetActive (true);
		MergeCount = 0;
	}

	
	void ResetAllPositions()
	{
		Hand.transform.position = new Vector3 (16.87f, -147f, -49f);
		Goon1.transform.position = new Vector3 (17.5f,-63.5f, -10f);	
	}
	
}
