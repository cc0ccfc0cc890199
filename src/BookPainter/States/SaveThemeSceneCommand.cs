/*
 * Saves edited theme sprite pieces by copying the model's pieces into an array, writing each
 * changed piece's texture to documents storage under the cached scene path plus "1", and storing
 * the returned path and saved flag on that piece. It then marks the model changed and finishes
 * successfully.
 */
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Core;
using SyroLio.Data;
using UnityEngine;

namespace BookPainter.States
{
    /// <summary>
    /// Run sequence of actions to save game state if needed
    /// </summary>
    public sealed class SaveThemeSceneCommand : StateCommand
    {
        public SaveThemeSceneCommand()
        {
        }

        /// <summary>
        /// Run command actions
        /// </summary>
        /// <param name="args">Command arguments</param>
        protected override void OnStart(params object[] args)
        {
            var changedItems = new ThemeSpriteInfo[AppModel.Instance.ThemeSpritePieces.Count];
            var cachedFilesPath = AppModel.Instance.CachedThemeScene;

            AppModel.Instance.ThemeSpritePieces.CopyTo(changedItems);

            foreach (var item in changedItems)
            {
                if (item.IsChanged)
                {
                    item.Info.Path = SaveTexturesCommand.SaveTexture(item.Texture, StorageType.Documents, cachedFilesPath + "1", item.Texture.name);
                    item.Info.IsSaved = true;
                }
            }

            // Runs even when no piece was changed.
            AppModel.Instance.SetChanged();

            FinishCommand(true);
        }
    }
}
