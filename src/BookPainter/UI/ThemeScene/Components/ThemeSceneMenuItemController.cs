/*
 * A clickable item in the theme scene menu. Create loads the item's animation prefab, places and
 * scales it under the items holder, and attaches this controller. Activate enlarges the item by
 * 10% over 0.2 s, shows its play button and plays a sound; Disactive reverses the scaling and
 * hides the button. A locked item opens the premium popup instead of activating.
 */
using System.Collections.Generic;
using BookPainter.CommonUI.Domain;
using BookPainter.UI.Managers;
using BookPainter.UI.MenuScene.Components;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene.Domain;
using DG.Tweening;
using System.Linq;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.Components
{
	public sealed class ThemeSceneMenuItemController : MGComponent
	{
		public bool IsActive
		{
			get;
			private set;
		}

		public ThemeSceneMenuItemModel Model
		{
			get;
			private set;
		}

		[SerializeField]
		private List<string> _paintingScenes;
		public List<string> PaintingScenes
		{
			get
			{
				return _paintingScenes;
			}
		}

		private ThemeSceneController _sceneController;

		public const string SoundName = "event:/SFX/sfx_anim_default_1";

		public const string PrefabsFolder = "Animations/Prefabs/";

        public float _scaleFactor;
        
		public ItemAnimationController AttachedAnimation;

		public void Activate()
		{
			// A visible lock button opens the premium popup and returns, leaving IsActive and the
			// scale as they were.
			if (AttachedAnimation.LockButton != null && AttachedAnimation.LockButton.activeInHierarchy)
			{
				OnPopUpClose();
				return;
			}
			
			IsActive = true;
			AttachedAnimation.PlayButton.SetActive(true);
			// Target scale is base scale times height factor times 1.1; for example, Scale.x 1
			// with a factor of 0.5 gives 0.55.
			AttachedAnimation.transform.DOScaleX(Model.Info.Scale.x * _scaleFactor * 1.1f, 0.2f);
			AttachedAnimation.transform.DOScaleY(Model.Info.Scale.y * _scaleFactor * 1.1f, 0.2f);
			FMODWrapper.Instance.PlaySound(SoundName);	
		}

		private AgeVerifyingPopup _agePopup;
		private void OnPopUpClose()
		{
			// Looks up the canvas by the name UICanvas on each call.
			UIManager.CreatePanel<Popups.PremiumPopup>(GameObject.Find("UICanvas"));
		}

		public void Disactive()
		{
			IsActive = false;
			AttachedAnimation.PlayButton.SetActive(false);
			// Returns to the base size that Create set: configured scale times height factor.
			AttachedAnimation.transform.DOScaleX(Model.Info.Scale.x * _scaleFactor, 0.2f);
			AttachedAnimation.transform.DOScaleY(Model.Info.Scale.y * _scaleFactor, 0.2f);
		}

		public static ThemeSceneMenuItemController Create(ThemeSceneController sceneController, ThemeSceneMenuItemModel model, Texture2D atlas)
		{
			// A null model returns null before any prefab is loaded.
			if (model == null)
				return null;

			ItemAnimationController animationController = InstantiateAnimationController(sceneController, model);
			var component = animationController.gameObject.AddComponent<ThemeSceneMenuItemController>();
            // Same height ratio as the one used in InstantiateAnimationController, so Activate and
            // Disactive scale from the size the prefab was given.
            component._scaleFactor = sceneController.View.ContentHolderRect.rect.height / ImageController.OriginalResolution.y;
			component.Model = model;
			// Copies the configured scene names into a new list owned by this component.
			component._paintingScenes = model.Info.PaintingScenes.ToList();
			component.AttachedAnimation = animationController;
			animationController.SetAtlas(atlas);
			return component;
		}

		private static ItemAnimationController InstantiateAnimationController(ThemeSceneController sceneController, ThemeSceneMenuItemModel model)
		{
			float heightScaleFactor = sceneController.View.ContentHolderRect.rect.height / ImageController.OriginalResolution.y;
			
			// Path is Animations/Prefabs/<theme name>/<item's AttachedAnimation>.
			GameObject prefab = Resources.Load<GameObject>(PrefabsFolder + sceneController.Model.Theme.ThemeName + "/" + model.Info.AttachedAnimation);
			ItemAnimationController animationController = Instantiate(prefab).GetComponent<ItemAnimationController>();
			animationController.transform.SetParent(sceneController.View.ItemsHolderRect, false);
			// Places the item 5 units lower on z than the configured position.
			animationController.transform.localPosition = new Vector3(model.Info.ItemPosition.x,model.Info.ItemPosition.y,model.Info.ItemPosition.z - 5);
			animationController.transform.localScale = model.Info.Scale * heightScaleFactor;
			return animationController;
		}
	}
}
