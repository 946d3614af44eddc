/*
 * Static helpers for a Unity game cover byte-to-fraction conversion, 2D sprite creation from one
 * loaded collection object, and camera fades between scenes. SpriteHelper clones whatever
 * LoadSpriteCollection instantiated, so LoadSpriteCollection must run before GetSprite.
 * TransitionHelper starts a fade-out that, on completion, calls OnCompleteHelper, which clears the
 * lock and loads the "Loading" scene; nextSceneName keeps the requested target for later reading.
 */
using UnityEngine;

public class MathHelper {
	public MathHelper() {}
	
	/// <summary>
	/// Maps 0–255 onto 0–1, e.g. 128 gives about 0.502; values outside that range are not clamped.
	/// </summary>
	public static float ByteToUnit(int b) {
		return b / 255.0f;
	}
}

public class SpriteHelper {
	private static GameObject _collectionResource;
	private static bool _collectionUsedOnce;
	
	public SpriteHelper() {}
	
	public static void SetSpriteToGameObject(GameObject go, string newSpriteName) {
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        sprite.SetSprite(newSpriteName);
	}
	
	public static GameObject GetSprite(string spriteName) {
		// Clones the loaded collection object at the origin, then switches the clone to the named
		// sprite.
		GameObject newSprite = Object.Instantiate(_collectionResource, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        newSprite.name = spriteName;
        SetSpriteToGameObject(newSprite, spriteName);
        return newSprite;
	}
	
    public static void PlayAnimationOnSprite(GameObject target, string clipName)
    {
        tk2dAnimatedSprite sprite = target.GetComponent<tk2dAnimatedSprite>();
        // Objects without a tk2dAnimatedSprite are skipped without error.
        if (sprite == null)
        {
            return;
        }

        sprite.Play(clipName);
    }
    
    public static void LoadSpriteCollection(string collectionName) {
    	// Reloading destroys the previous instance, so existing clones keep working but new ones
    	// come from the new collection.
    	if (_collectionResource != null) {
    		Object.Destroy(_collectionResource);
    	}
    	
    	_collectionUsedOnce = false;
    	_collectionResource = Object.Instantiate(Resources.Load(collectionName)) as GameObject;
    	// Places the template instance at x = -2000 rather than at the origin.
    	_collectionResource.transform.position = new Vector3(-2000f, 0, 0);
    }
}

public class OnCompleteHelper : MonoBehaviour {
	public OnCompleteHelper() {}
	
	/// <summary>
	/// Invoked by name through iTween's oncomplete callback.
	/// </summary>
	public void CameraFadeOutFinished() {
		TransitionHelper.Unlock();
		Application.LoadLevel("Loading");
	}
}

public class TransitionHelper {
	private static OnCompleteHelper onCompleteHelper;
	
	private static string _nextSceneName;
	
	public TransitionHelper() {}
	private static bool _locked = false;
	
	private static void LazyInit() {
        // Adds a black fade overlay on every call, not only the first.
        iTween.CameraFadeAdd(iTween.CameraTexture(Color.black));
		if (onCompleteHelper == null) {
			onCompleteHelper = new GameObject().AddComponent<OnCompleteHelper>();
		}
	}
	
	public static void Unlock() {
		_locked = false;	
	}
	
	public static void FadeOutToNewScene(string newSceneName) {
		// Stored even while locked, so a second call during a fade changes nextSceneName but
		// starts no new fade.
		_nextSceneName = newSceneName;
		Debug.Log("Fading out to new scene");
		if (_locked == false) {
			LazyInit();
			_locked = true;
        	iTween.CameraFadeTo( iTween.Hash( "amount", 1f, "time", .5f, 
                                         				 "oncomplete", "CameraFadeOutFinished", 
                                         				 "oncompletetarget", onCompleteHelper.gameObject ) );
		}
	}
	
	public static void FadeIn() {
		LazyInit();
        iTween.CameraFadeFrom( iTween.Hash( "amount", 1f, "time", .5f, "delay", 0.5f ) );
	}
	
	public static string nextSceneName {
		get { return _nextSceneName; }
	}
}

public class TypeHelper {
	public TypeHelper() {}
	
	public static bool BoolFromInt(int theInt) {
		// Only exactly 1 is true; 2 or -1 give false.
		return theInt == 1;	
	}
}
