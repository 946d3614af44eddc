public static class Common { }
public class ColourChangeProperties { }
public class ShopController { }
