/*
 * Loops an animated bomb demo like the anti-gravity one, but with four merge objects and four
 * goons. The chain runs MoveHandIn → SlideGoonRight → Merge through OnComplete callbacks, and
 * Merge also sends the hand back down after a one-second delay. MergeCount in Update counts frames
 * from Merge: at 65 it hides the merge objects and goons, and at 150 it shows the goons, resets
 * positions and restarts the chain.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TutorialsBombController : TutorialsBaseController {
	
	// Use this for initialization
	void Start () {
        TransitionHelper.FadeIn();
		ResetAllPositions();
		MergeCount = -1;
		Counter = 0;
	}
	
	// Update is called once per frame
	void Update () {
			// This is true only on the first Update. The reset at 150 sets Counter to 0, but the
			// increment below makes it 1 before the next frame, which is why MoveHandIn is called
			// there directly.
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
					Merge1_3.SetActive(false);
					Merge1_4.SetActive(false);
					Goon1.SetActive(false);
					Goon2.SetActive(false);
					Goon3.SetActive(false);
					Goon4.SetActive(false);

					
				}
				if (MergeCount == 150)
				{
					Counter = 0;
					MergeCount = -1;
					Goon1.SetActive(true);
					Goon2.SetActive(true);
					Goon3.SetActive(true);
					Goon4.SetActive(true);
					ResetAllPositions();
					MoveHandIn();
				}
			}
		Counter++;
	}

	public GameObject Goon1;
	public GameObject Goon2;
	public GameObject Goon3;
	public GameObject Goon4;
	
	void MoveHandIn()
	{
        TweenParms parms = new TweenParms();
        parms.Prop("position", new Vector3(17.86f,-75.16f,-49f));
        parms.OnComplete(new TweenDelegate.TweenCallback(SlideGoonRight));        
        hot1 = HOTween.To(Hand.transform, 0.5f, parms);
	}
	
	void SlideGoonRight()
	{
        TweenParms parms = new TweenParms();
        parms.Prop("position", new Vector3(41.59f,-56.88f,-10)).Delay(1);
        parms.OnComplete(new TweenDelegate.TweenCallback(Merge));
        hot2 = HOTween.To(Goon1.transform, 0.5f, parms);
		
		TweenParms parms2 = new TweenParms();
        parms2.Prop("position", new Vector3(40.92f,-75.16f,-49f)).Delay(1);
        	hot3 = HOTween.To(Hand.transform, 0.5f, parms2);
	}
	
	void Merge()
	{
		Merge1_1.SetActive (true);
		Merge1_2.SetActive (true);
		Merge1_3.SetActive (true);
		Merge1_4.SetActive (true);
		
		TweenParms parms2 = new TweenParms();
        parms2.Prop("position", new Vector3(40.92f,-147f,-49f)).Delay(1);
        hot3 = HOTween.To(Hand.transform, 0.5f, parms2);
		MergeCount = 0;
	}

	void ResetAllPositions()
	{
		Hand.transform.position = new Vector3 (17.86f, -147f, -49f);
		Goon1.transform.position = new Vector3 (18f,-56.88f,-10f);	
	}
	
}
