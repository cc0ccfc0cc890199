/*
 * Describes painting scenes and loads them. ImageData and PaintingSceneData are the per-image and
 * per-scene records. LoadConfigAsset reads PaintScenes.xml only when the
 * PaintingScenesConfigSerializable asset is missing, and stores the result in the static
 * xmlSerialization field for that class's OnCreate to copy. It then returns a new config holding
 * the singleton's Scenes.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace BookPainter.Domain.Configs {
	[Serializable]
	public sealed class ImageData : SyroLio.Domain.DomainObject {
		public string Path;
		public string StatisticPath;
		public string Name;
		public Vector2 Position;
		public bool IsUsedForAnimation;
		public bool IsSaved;
		public int GroupIndex;
	}

	[Serializable]
	public sealed class PaintingSceneData : SyroLio.Domain.DomainObject {
		public string SceneName;
		public string ScreenUrl;
		public ImageData[] Images;
		public string AnimationAtlasUrl;
		
		public int[] AreaFilledByCollor;

		public PaintingSceneData() {
			AreaFilledByCollor = new int[0];
		}

	}

	public sealed class PaintingScenesConfig : Config<PaintingScenesConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "PaintScenes.xml";

		public PaintingSceneData[] Scenes = new PaintingSceneData[0];

		public PaintingScenesConfig() : base(FILE_NAME) {}

		public static PaintingScenesConfig xmlSerialization = null;

		/// <summary>
		/// A missing XML file makes File.OpenRead throw, so nothing is returned. The returned
		/// config holds the singleton's own Scenes array, not a copy.
		/// </summary>
		public static PaintingScenesConfig LoadConfigAsset(StorageType storage, string name) {
			if (!PaintingScenesConfigSerializable.IsAssetExists) {
				Debug.Log("PaintingScenesConfigSerializable NOT exists. Loading XML");
				var path = Path.Combine(GetPath(storage), PaintingScenesConfig.FILE_NAME);

				using (var reader = File.OpenRead(path)) {
					xmlSerialization = (PaintingScenesConfig) new XmlSerializer(typeof (PaintingScenesConfig)).Deserialize(reader);
				}
			}

			PaintingScenesConfigSerializable configSerializable = PaintingScenesConfigSerializable.Instance;

			return new PaintingScenesConfig() {
				Scenes = configSerializable.Scenes
			};
		}
	}
}
