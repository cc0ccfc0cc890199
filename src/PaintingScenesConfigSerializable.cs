/*
 * Singleton asset of scene data; OnCreate copies Scenes from PaintingScenesConfig.xmlSerialization
 * when that XML result is set.
 */
using System;
using BookPainter.Domain.Configs;

[Serializable]
internal class PaintingScenesConfigSerializable : ScriptableSingleton<PaintingScenesConfigSerializable> {
	public PaintingSceneData[] Scenes;

	protected override void OnCreate() {
		if (PaintingScenesConfig.xmlSerialization != null) {
			Scenes = PaintingScenesConfig.xmlSerialization.Scenes;
		}
	}
}
