using UnityEngine;
public class tk2dSprite : MonoBehaviour { }
public class tk2dAnimatedSprite : tk2dSprite { }
public class tk2dSpriteCollectionData : MonoBehaviour { }
