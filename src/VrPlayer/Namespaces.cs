// Namespaces that files of the project import and that hold nothing the project uses.
namespace VrPlayer.MediaEvent { }
namespace VrPlayer.LoadText { }
namespace VrPlayer.I18N { }
namespace VrPlayer.Preference { }
namespace VrPlayer.Parser { }
namespace VrPlayer.Network { }
namespace VrPlayer.Netcast { }
namespace VrPlayer.Native { }
namespace VrPlayer.Launcher { }
namespace VrPlayer.EventDispatch { }
namespace VrPlayer.Common { }
namespace VrPlayer.BasicFunction { }
namespace WM { }
namespace UnityEngine.EventSystems.VrPlayer.Controls { }
