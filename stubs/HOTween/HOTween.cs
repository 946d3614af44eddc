namespace Holoville.HOTween { public static class HOTween { } public class Tweener {} }
namespace Holoville.HOTween.Core { public class TweenDelegate { public delegate void TweenCallback(); } }
namespace Holoville.HOTween.Plugins { public class PlugVector3 { } }
