// Stand-in for the MoleMole UI framework: UIType, the view of a context, named like the view's GameObject.
namespace MoleMole
{
    public class UIType
    {
        public static readonly UIType UGUI_MainMenu = new UIType("View/UGUI_MainMenu");
        public static readonly UIType UGUI_BrowserPanel = new UIType("View/UGUI_BrowserPanel");
        public static readonly UIType UGUI_ScreenDrag = new UIType("View/UGUI_ScreenDrag");
        public static readonly UIType UGUI_PlayerController = new UIType("View/UGUI_PlayerController");
        public static readonly UIType UGUI_Setting = new UIType("View/UGUI_Setting");
        public static readonly UIType UGUI_Confirmation = new UIType("View/UGUI_Confirmation");
        public static readonly UIType UGUI_FactorySetting = new UIType("View/UGUI_FactorySetting");

        public UIType(string path)
        {
            Path = path;
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }

        // The prefab path in Unity; the last segment is the name of the view's GameObject.
        public string Path { get; private set; }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
