public class FileBrowser { }
