/*
 * Holds one main menu entry: its prefab and theme scene names, a lock flag kept in step with
 * State, and the config entry for its theme, looked up on first use.
 */
using System.Xml.Serialization;
using BookPainter.Domain.Configs;
using System.Linq;
using SyroLio.Domain;

namespace BookPainter.UI.MainMenu.Domain
{
    public sealed class MenuItemModel : DomainObject
    {
        private MainMenuItem _info;
        private bool _isLocked;

        public MainMenuItemState State;
        public string BGUrl;

        public readonly string PrefabName;
        public readonly string ThemeSceneName;

        public MenuItemModel()
        {
        }

        /// <summary>
        /// State is set before IsLocked, so a locked item ends up Locked and an unlocked one ends
        /// up FirtstUsed.
        /// </summary>
        public MenuItemModel(string prefabName, string themeSceneName, bool isLocked)
        {
            State = MainMenuItemState.FirtstUsed;
            PrefabName = prefabName;
            ThemeSceneName = themeSceneName;
            IsLocked = isLocked;
        }

        /// <summary>
        /// Locking always forces State to Locked. Unlocking only resets a Locked state to
        /// FirtstUsed and leaves any other state as it was.
        /// </summary>
        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (value)
                {
                    State = MainMenuItemState.Locked;
                }
                else
                {
                    if (State == MainMenuItemState.Locked)
                    {
                        State = MainMenuItemState.FirtstUsed;
                    }
                }
                _isLocked = value;
            }
        }

        [XmlIgnore]
        public MainMenuItem Info
        {
            get
            {
                if (_info == null)
                {
                    // First throws if no config item has this ThemeSceneName. The match is cached,
                    // so later config changes are not seen.
                    _info = AppConfig.MenuItemsConfig.MenuItems.First(x => x.ThemeSceneName == ThemeSceneName);
                }
                return _info;
            }
        }
    }
}
