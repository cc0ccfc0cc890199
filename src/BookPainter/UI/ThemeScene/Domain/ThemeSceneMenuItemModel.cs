/*
 * Names a theme menu item by theme name and item sprite name. The full config and the painting
 * scene models are resolved from AppModel on first access and then cached; both are excluded from
 * XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookPainter.Domain.Configs;
using BookPainter.Managers;
using SyroLio.Domain;

namespace BookPainter.UI.ThemeScene.Domain
{
	public sealed class ThemeSceneMenuItemModel : DomainObject
	{
		public const string AtlasesFolder = "PaintingScenes";

		private ThemeSceneMenuItem _info;
		[System.Xml.Serialization.XmlIgnore]
		public ThemeSceneMenuItem Info
		{
			get
			{
				if (_info == null)
				{
					// First throws if no theme or menu item matches, and the result is cached
					// after the first success.
					_info = AppModel.Instance.Themes.First(t => t.ThemeName == ThemeName)
					    .ThemeMenuItems.First(x => x.ItemSpriteName == ItemSpriteName);
				}

				return _info;
			}
		}

        public readonly String ThemeName;

        public readonly string ItemSpriteName;

		private PaintingSceneItemModel[] _paintingScenes; 
		[System.Xml.Serialization.XmlIgnore]
		public PaintingSceneItemModel[] PaintingScenes
		{
			get
			{
				if(_paintingScenes == null)
				{
					List<PaintingSceneItemModel> paintingScenesList = new List<PaintingSceneItemModel>();
					foreach(string paintingScene in Info.PaintingScenes)
					{
                        // Builds one model per configured scene name, in config order; a missing
                        // name throws.
                        paintingScenesList.Add(AppModel.Instance.PaintSceneItems.First(x => x.SceneName == paintingScene));
					}

					_paintingScenes = paintingScenesList.ToArray();
				}

				return _paintingScenes;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public string DefaultAtlasUrl
		{
			get
			{
				// A first scene named Forest gives
				// PaintingScenes/Forest/Forest_animationAtlas.png. At least one painting scene is
				// required.
				return string.Format("{0}/{1}/{2}_animationAtlas.png", AtlasesFolder, PaintingScenes[0].SceneName, PaintingScenes[0].SceneName);
			}
		}

		public string AtlasUrl;

		public DateTime PaintedDate;

		public ThemeSceneMenuItemModel(string themeName, ThemeSceneMenuItem themeSceneMenuItem)
		{
            ItemSpriteName = themeSceneMenuItem.ItemSpriteName;
		    ThemeName = themeName;
		}

		/// <summary>
		/// Leaves ThemeName and ItemSpriteName null, so Info cannot be resolved until they are set
		/// some other way.
		/// </summary>
		public ThemeSceneMenuItemModel()
		{
		}
	}
}
