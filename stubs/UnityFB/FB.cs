namespace UnityFB { public static class FB { } public class FBResponse {} public class FBProfile {} public class FBFriends {} }
