/*
 * Serializable record of a painting scene by name, with a first-use flag and an image URL; the
 * named constructor sets IsFirstUse to true, while the parameterless one leaves SceneName null and
 * IsFirstUse false.
 */
using System;
using SyroLio.Domain;

namespace BookPainter.UI.ThemeScene.Domain
{
	[Serializable]
	public sealed class PaintingSceneItemModel : DomainObject
	{
		public readonly string SceneName;

		public bool IsFirstUse;

		public string ImageUrl;

		public PaintingSceneItemModel(string sceneName)
		{
			SceneName = sceneName;
			IsFirstUse = true;
		}

		public PaintingSceneItemModel()
		{
		}
	}
}
