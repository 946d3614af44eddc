using UnityEngine;
public class InvBaseItem { public enum Slot { None } }
public class InvGameItem { }
public class InvEquipment : MonoBehaviour { }
public abstract class UIItemSlot : MonoBehaviour { protected abstract InvGameItem observedItem { get; } protected abstract InvGameItem Replace(InvGameItem item); }
public class UIItemStorage : MonoBehaviour { }
public class UISprite : MonoBehaviour { public enum Type { Simple, Sliced, Tiled } public virtual Type type { get { return Type.Simple; } } }
public class UISlicedSprite : UISprite { }
