/*
 * Runs a multi-page tutorial scene that loops scripted hand and goon animations until the player
 * skips ahead. Update counts frames: LockCount gates skipping, and MergeCount1 or MergeCount times
 * the merge display on the active page before the loop restarts. Each page's animation is a chain
 * of HOTween tweens whose OnComplete callbacks call the next step, ending by starting a merge
 * counter at 0. SkipPage advances PageInView, kills that page's stored tweens, swaps which objects
 * are visible, and on the fifth page loads the Game scene.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class TutorialsController : TutorialsBaseController
{
	const float LEVEL_ANIMATION_TIME = 1.0f;
	//Page1
	public GameObject BlueGoon;
	public GameObject BlueGoon1_1;
	public GameObject SkipText;
	/// <summary>
	/// Frames since the last page change; SkipPage is ignored until it passes 150.
	/// </summary>
	private int LockCount;
	/// <summary>
	/// Current page, 1 to 5; pages 3 and 4 are static screens with no animation in Update.
	/// </summary>
	private int PageInView;
	//Page2
	public GameObject BlueGoon2;
	public GameObject BlueGoon3;
	public GameObject BlueGoon4;
	public GameObject BlueGoon5;
	public GameObject BlueGoon6;
	public GameObject Help1Text;
	public GameObject Help2Text;
	public GameObject Help3Text;
	public GameObject Help4Text;
	public GameObject Merge1;
	public GameObject Merge2;
	public GameObject Merge3;
	public GameObject Screen3;
	public GameObject Screen4;
	public GameObject HeaderText;

	/// <summary>
	/// Frame counter for the page 1 merge: -1 means idle, 0 or more counts frames since MergeTwo.
	/// </summary>
	public int MergeCount1;

	void Start ()
	{
		TransitionHelper.FadeIn();
		// Counter is 0 here, so the first Update on page 1 starts the hand animation.
		PageInView = 1;
		Counter = 0;

		Hand.transform.position = new Vector3(28, -155, -49);

		BlueGoon2.SetActive (false);
		BlueGoon3.SetActive (false);
		BlueGoon4.SetActive (false);
		BlueGoon5.SetActive (false);
		BlueGoon6.SetActive (false);
		Help3Text.SetActive (false);
		Help4Text.SetActive (false);

		MergeCount = -1;
		MergeCount1 = -1;
		LockCount = 0;
	}

	void Update()
	{
		LockCount++;
		// 75*2+1 = 151, the first frame on which SkipPage's LockCount > 150 check passes, so the
		// skip prompt appears exactly when skipping becomes possible.
		if (LockCount == 75*2+1){
			SkipText.SetActive (true);
		}

		if (PageInView == 1){
			// Counter is incremented at the end of each Update, so this starts the chain only on a
			// frame where Counter was reset to 0.
			if(Counter == 0)
			{
				MoveHandIn();
			}

			if(MergeCount1 > -1)
			{
				MergeCount1++;
				// At 65 frames after the merge starts, the merge effect and both goons are hidden.
				if(MergeCount1 == 65)
				{
					Merge1_1.SetActive(false); 
					Merge1_2.SetActive(false); 
					BlueGoon.SetActive(false); 
					BlueGoon1_1.SetActive(false); 	
				}
			
				// At 150 frames the scene is restored and the loop restarts: Counter goes back to
				// 0, but MoveHandIn is called directly, and the Counter++ at the end of this
				// Update moves Counter past 0 before the next frame.
				if(MergeCount1 == 30 * 5)
				{
					Counter = 0;
					MergeCount1 = -1;
					Hand.transform.position = new Vector3(28, -147, -49);
					
					BlueGoon.transform.position = new Vector3(14, -25, -10);
					BlueGoon.SetActive(true);
					BlueGoon1_1.SetActive(true);
					
					MoveHandIn();
				}
			}
		}
		else if (PageInView == 2){
			if(Counter == 0)
			{
				MoveHandInScreen2();
			}
			
			
			if(MergeCount > -1)
			{
				MergeCount++;
				if(MergeCount == 65)
				{
					Merge1.SetActive(false); 
					Merge2.SetActive(false); 
					Merge3.SetActive(false); 
					BlueGoon2.SetActive(false); 
					BlueGoon3.SetActive(false); 
					BlueGoon6.SetActive(false); 
				}
				
				if(MergeCount == 30 * 5)
				{
					Counter = 0;
					MergeCount = -1;
					Hand2.transform.position = new Vector3(28, -147, -49);
					
					BlueGoon3.transform.position = new Vector3(24, -10, -17);
					BlueGoon2.SetActive(true);
					BlueGoon3.SetActive(true);
					BlueGoon4.SetActive(true);
					BlueGoon5.SetActive(true);
					BlueGoon6.SetActive(true);
					Help3Text.SetActive(true);
					Help4Text.SetActive(true);	
					MoveHandInScreen2();
				}
			}
		}
		// Runs every frame on every page, so each Counter == 0 check succeeds for one frame only.
		Counter++;
	}

	public void SkipPage()
	{
		if (LockCount > 75*2) {
			SkipText.SetActive (false);
			// LockCount is reset, so the next page waits another 151 frames before it can be
			// skipped.
			PageInView++;	
			LockCount = 0;

			if (PageInView == 2){
				// Kills page 1's tweens so their OnComplete callbacks cannot continue the
				// animation chain on objects that are being hidden.
				hot1.Kill();
				hot2.Kill();
				hot3.Kill();
				
				Merge1_1.SetActive(false); 
				Merge1_2.SetActive(false); 
				BlueGoon.SetActive(false); 
				Hand.SetActive(false);
				Help1Text.SetActive(false); 
				Help2Text.SetActive(false); 
				BlueGoon1_1.SetActive(false); 
				
				
				BlueGoon2.SetActive(true);
				BlueGoon3.SetActive(true);
				BlueGoon4.SetActive(true);
				BlueGoon5.SetActive(true);
				BlueGoon6.SetActive(true);
				Help3Text.SetActive(true);
				Help4Text.SetActive(true);
				// Page 2 starts its chain here directly, because Counter is not reset and is well
				// past 0.
				MoveHandInScreen2();
			}
			else if (PageInView == 3){
				hot4.Kill();
				hot5.Kill();
				hot6.Kill();
				
				Hand2.SetActive(false);
				
				Merge1.SetActive(false);
				Merge2.SetActive(false);
				Merge3.SetActive(false);
				BlueGoon2.SetActive(false); 
				BlueGoon3.SetActive(false); 
				BlueGoon4.SetActive(false); 
				BlueGoon5.SetActive(false); 
				BlueGoon6.SetActive(false); 
				Help3Text.SetActive(false);
				Help4Text.SetActive(false);
				Screen3.SetActive(true);
			}
			else if (PageInView == 4){
				HeaderText.SetActive(false);
				Screen3.SetActive(false);
				Screen4.SetActive(true);
			}
			else if (PageInView == 5){
				// Page 5 ends the tutorial and fades into the Game scene.
				Common.SetLevelToCommonGridWithStage(0,0);
				TransitionHelper.FadeOutToNewScene("Game");
			}
		}
	}

	//Page 1 animations
	private void MoveHandIn() {
		TweenParms tweenParam = new TweenParms();
		tweenParam.Prop("position", new Vector3(17, -44, -49));
		// The hand's half-second move to the goon triggers the slide step.
		tweenParam.OnComplete(SlideGoonRight);
		
		
		hot1 = HOTween.To (Hand.transform, LEVEL_ANIMATION_TIME/2, tweenParam);
	}
	
	public void SlideGoonRight()
	{	
		TweenParms goonMove = new TweenParms();	
		// The 1 second delay keeps the goon and hand still before they move right together; the
		// goon's tween alone continues the chain.
		goonMove.Prop("position", new Vector3(53, -24 , -10)).Delay(1);
		goonMove.OnComplete (MergeTwo);
		hot2 = HOTween.To (BlueGoon.transform, LEVEL_ANIMATION_TIME/2, goonMove);
		
		TweenParms hand = new TweenParms();	
		hand.Prop("position", new Vector3(57, -44, -49)).Delay(1);
		hot3 = HOTween.To (Hand.transform, LEVEL_ANIMATION_TIME/2, hand);
	}
	
	public void MergeTwo()
	{
		Merge1_1.SetActive (true);
		Merge1_2.SetActive (true);
		
		// Starts the frame count that Update uses to hide the merge at 65 and restart the loop at
		// 150.
		MergeCount1 = 0;
		
		TweenParms handMove = new TweenParms();
		handMove.Prop("position", new Vector3(150, -50, -49)).Delay(0.5f);;
		hot1 = HOTween.To (Hand.transform, LEVEL_ANIMATION_TIME/2, handMove);
	}

	//Page 2 Animations
	private void MoveHandInScreen2() {
		TweenParms handMove = new TweenParms();
		handMove.Prop("position", new Vector3(25, -28, -49));
		handMove.OnComplete(SlideGoonRightScreen2);
		hot4 = HOTween.To (Hand2.transform, LEVEL_ANIMATION_TIME/2, handMove);
	}
	
	public void SlideGoonRightScreen2()
	{	
		TweenParms BlueGoon3Move = new TweenParms();	
		BlueGoon3Move.Prop("position", new Vector3(40, -10, -17)).Delay(0.5f);
		BlueGoon3Move.OnComplete (DropGoonDown);
		// LEVEL_ANIMATION_TIME/5 gives a 0.2 second slide, faster than the hand's 0.5 second move.
		hot5 = HOTween.To (BlueGoon3.transform, LEVEL_ANIMATION_TIME/5, BlueGoon3Move);
		
		TweenParms handMove = new TweenParms();	
		handMove.Prop("position", new Vector3(60, -28, -49)).Delay(0.5f);
		hot6 = HOTween.To (Hand2.transform, LEVEL_ANIMATION_TIME/2, handMove);
	}
	
	public void DropGoonDown()
	{	
		TweenParms BlueGoon3Move = new TweenParms();	
		// No delay here, so the drop follows the slide immediately and then triggers the merge.
		BlueGoon3Move.Prop("position", new Vector3(40, -24, -17)).OnComplete(DoMerge);
		hot5 = HOTween.To (BlueGoon3.transform, LEVEL_ANIMATION_TIME/5, BlueGoon3Move);
		
		TweenParms handMove = new TweenParms();	
		handMove.Prop("position", new Vector3(150, -28, -49)).Delay(0.5f);;
		hot6 = HOTween.To (Hand2.transform, LEVEL_ANIMATION_TIME/2, handMove);
	}
	
	public void DoMerge()
	{
		Merge1.SetActive(true);
		Merge2.SetActive(true);
		Merge3.SetActive(true);
		// Starts the page 2 frame count that Update uses to hide the merge at 65 and restart at
		// 150.
		MergeCount = 0;
	}
}
