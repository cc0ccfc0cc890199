/*
 * Saves the cached theme map and then releases everything it holds. Unsaved piece changes are
 * written first, before anything is destroyed. Scene objects are destroyed only when the command's
 * object carries a ThemeSceneController. Then the piece sprites and textures and the border
 * sprites with their textures are destroyed, and the model's lists and cached scene are cleared.
 * The command finishes within OnStart.
 */
using System.Linq;
using BookPainter.States;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.Commands
{
    /// <summary>
    /// Saves the painted pieces of the cached theme, then frees it: piece textures and their paint buffers,
    /// border sprites, and (when run on the scene's controller) the groups, pieces, borders and items built on the map.
    /// </summary>
    public sealed class ClearCachedScene : StateCommand
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            var model = AppModel.Instance;
            // The save and AppModel.Save are skipped when no piece has changed.
            if (model.ThemeSpritePieces.Any(x => x.IsChanged))
            {
                MonoCommand.ExecuteOn<SaveThemeSceneCommand>(gameObject);
                model.Save();
            }

            var controller = GetComponent<ThemeSceneController>();
            if (controller != null)
            {
                DestroySceneObjects(controller);
            }

            foreach (var piece in model.ThemeSpritePieces)
            {
                Destroy(piece.Sprite);
                Destroy(piece.Texture);
            }
            foreach (var border in model.ThemeBorderImages.Where(x => x != null))
            {
                Destroy(border.texture);
                Destroy(border);
            }
            model.ThemeSpritePieces.Clear();
            model.ByteMatrices.Clear();
            model.ThemeBorderImages.Clear();
            model.CachedThemeScene = null;

            FinishCommand(true);
        }

        private static void DestroySceneObjects(ThemeSceneController controller)
        {
            var view = controller.View;
            // Pieces, borders, menu items and group controllers are gathered into one sequence of
            // components, so their game objects are destroyed in one pass. Entries that are null
            // or already destroyed are skipped.
            var built = view.ThemeImagePeaces.Cast<Component>().Concat(view.BorderImages.Cast<Component>())
                .Concat(view.MenuItems.Cast<Component>()).Concat(controller.GroupControllers.Cast<Component>());
            foreach (var component in built.Where(x => x != null))
            {
                Destroy(component.gameObject);
            }
            // The lists are emptied after the destroys so the view keeps no references to
            // destroyed objects.
            view.ThemeImagePeaces.Clear();
            view.BorderImages.Clear();
            view.MenuItems.Clear();
            controller.GroupControllers.Clear();
        }
    }
}
