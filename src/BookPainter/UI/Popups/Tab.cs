/*
 * Abstract base for tab panels. It exposes a serialized content holder and lets subclasses raise
 * the Close event through OnCloseButtonClick.
 */
using SyroLio.UI;
using System;
using UnityEngine;

namespace BookPainter.UI.Popups
{
	public abstract class Tab : MGComponent
	{
		#region public properties
		public event Action Close;
		#endregion

		#region properties
		[SerializeField]
		private RectTransform _contentHolder;
		#endregion

		public RectTransform ContentHolder
		{
			get
			{
				return _contentHolder;
			}
		}

		protected void OnCloseButtonClick()
		{
			ActionUtils.SafeInvoke(Close);
		}
	}
}
