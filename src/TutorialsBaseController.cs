/*
 * Shared inspector fields for the tutorial demo controllers: merge effect objects, hands, slots
 * for running tweens, and frame counters that each subclass drives from Update.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TutorialsBaseController : MonoBehaviour {

    public GameObject Merge1_1;
	public GameObject Merge1_2;
	public GameObject Merge1_3;
	public GameObject Merge1_4;
	protected int MergeCount;
	public GameObject Hand;
	public GameObject Hand2;
	public Tweener hot1;
	public Tweener hot2;
	public Tweener hot3;
	public Tweener hot4;
	public Tweener hot5;
	public Tweener hot6;
	protected int Counter;
}
