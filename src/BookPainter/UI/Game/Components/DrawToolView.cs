/*
 * Base for clickable tool icons: a pointer down plays a UI sound and raises ToolPointerClick with
 * the view itself, and the tinted image is exposed for positioning and color.
 */
namespace BookPainter.UI.Game.Components
{
	using SyroLio.Core;
	using SyroLio.UI;
	using System;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public abstract class DrawToolView : MGComponent, IPointerDownHandler
	{
		public event Action<DrawToolView> ToolPointerClick;

		public Image ColoredImage
		{
			get { return _coloredImage; }
		}

		[SerializeField]
		protected Image _coloredImage;

		[SerializeField]
		protected GameObject _particleSystem;

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			BookPainter.UI.Managers.FMODWrapper.Instance.PlaySound("event:/SFX/sfx_ui_3", false);
			ActionUtils.SafeInvoke(ToolPointerClick, this);
		}
	}
}
