/*
 * A ScriptableObject asset holding a list of marked image textures.
 */
using UnityEngine;
using System.Collections.Generic;


namespace BookPainter.UI.Game.Helpers
{
	public class PaintingSceneConfigHelper : ScriptableObject
	{
		public List<Texture2D> MarkedImages;
		
		
	}
}
