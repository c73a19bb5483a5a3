/*
 * Language dropdown. Both arrays start as separate copies of the supported languages, and each
 * frame the current copy is refreshed before the base Update compares it with the old one.
 */
namespace VrPlayer.UGUI
{
    using VrPlayer.Library;
    using VrPlayer.Front;

    public class LanSeleteDropdown : UIDropdownItem
    {
        void Awake()
        {
            base.Awake();
            LogManager.Debug("--------Awake child ------");
            oldMenuString = (string[])MenuOptionString.supportLanguages.Clone();
            currentMenuString = (string[])MenuOptionString.supportLanguages.Clone();
        }

        void Update()
        {
            currentMenuString = (string[])MenuOptionString.supportLanguages.Clone();
            base.Update();
        }
    }
}
