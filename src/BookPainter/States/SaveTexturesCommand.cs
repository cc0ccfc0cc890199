/*
 * Base command for saving and loading textures. Its static helpers build Documents and
 * StreamingAssets paths and URLs and load textures through WWW, blocking until each load
 * completes. They also write PNGs synchronously and hand images to Android gallery and share
 * intents. Subclasses call SaveTexturesAsync, which encodes PNGs on the calling thread and writes
 * them on a thread-pool thread. The thread sets _asyncSavingFinished when done, and subclasses
 * poll that flag.
 */
#region

using SyroLio.Core;
using SyroLio.Data;
using System.IO;
using System.Collections.Generic;
using Ionic.Zlib;

using System.Threading;
using UnityEngine;
#endregion

namespace BookPainter.States
{
    public class SaveTexturesCommand : StateCommand
    {
        /// <summary>
        /// Set either by SaveTexturesAsync when there is nothing to save or by the pool thread
        /// after every file is written.
        /// </summary>
        protected bool _asyncSavingFinished;

        public static class ResourcesFolders
        {
            public const string ThemeImagesFolder = "ThemeImages/";
            public const string ThemePreviewFolder = "ThemeImages/Preview/";
            public const string ThemePatternsFolder = "ThemePatterns/";
            public const string GameImageFolder = "BorderImages/";
            public const string GameImagePreviewFolder = "BorderImages/";
            public const string PatternPencilsFolder = "PatternPencils/";
            public const string DrawPatternsFolder = "DrawPatterns/";
        }
        public static class StreamingFolders
        {
            public const string ThemeImagesFolder = "ThemeImages/";
            public const string ThemePreviewFolder = "ThemeImages/Preview/";
            public const string ThemePatternsFolder = "ThemePatterns/";
            public const string GameImageFolder = "BorderImages/";
            public const string GameImagePreviewFolder = "BorderImages/";
            public const string PatternPencilsFolder = "PatternPencils/";
            public const string DrawPatternsFolder = "DrawPatterns/";
        }

        /// <summary>
        /// If any of these names appears as a case-sensitive substring of a path,
        /// LoadTextureOutline keeps the full ARGB4444 texture instead of converting it to alpha
        /// only.
        /// </summary>
        public static string[] ItemsToExclude = { "Cow", "Farmer", "Sheep", "Clown", "RollerCoaster", "Slide", "Dolphin", "Birds", "Kittens", "Kitty", "Mice", "Star", "Surfer", "SchoolBunny", "Dog", "Crocodile", "Princess", "Unicorn", "Dino", "Girl", "Pteradactyl" };

        public static Sprite LoadSpriteFromResources(string folder, string name)
        {
            return Resources.Load<Sprite>(folder + name);
        }
        /// <summary>
        /// Appends ".png", loads the file from StreamingAssets and wraps the whole texture in a
        /// sprite pivoted at its bottom-left corner.
        /// </summary>
        public static Sprite LoadSpriteFromStreaming(string folder, string name)
        {
            name = name + ".png";
            Texture2D texture;
            SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, folder + name, FilterMode.Bilinear, out texture);

            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            return sprite;
        }

        protected override void OnStart(object[] args)
        {
        }

		public static Texture2D LoadTextureFromResources(string folder, string name)
        {
            return Resources.Load<Texture2D>(folder + name);
        }
        /// <summary>
        /// Starts from a 32x32 placeholder that LoadImageIntoTexture resizes to the image.
        /// StreamingAssets paths are relative and get the streamingAssetsPath root; any other path
        /// is passed to WWW as given, so it must already be a URL such as those from FormUrl. The
        /// call blocks until the request completes.
        /// </summary>
        public static void LoadTexture(StorageType storageType, string path, FilterMode mode, out Texture2D tex)
        {
            var originalPath = path;
            tex = new Texture2D(32, 32, TextureFormat.ARGB32, false, false);
	        tex.name = "loadt_texture_" + path + "_" + UnityEngine.Random.Range(0, 10000).ToString();
	        tex.filterMode = mode;
            tex.wrapMode = TextureWrapMode.Clamp;

            if (storageType == StorageType.StreamingAssets)
            {
                path = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, originalPath);
            }

            using (var www = new WWW(path))
            {
                while (!www.isDone)
                {

                }
				UnityEngine.Debug.LogError("LoadTexture URL = " + www.url + ", " + www.size);
                www.LoadImageIntoTexture(tex);
            }
        }
        /// <summary>
        /// Loads the image as ARGB4444 and, unless the path matches ItemsToExclude, replaces it
        /// with an Alpha8 texture of the same size that holds only the alpha channel.
        /// </summary>
        public static void LoadTextureOutline(StorageType storageType, string path, FilterMode mode, out Texture2D tex)
        {
            bool isExcludedItem = false;

            if (path != null && path.Length > 1)
            {
                for (int i = 0; i < ItemsToExclude.Length; i++)
                {
                    if (isExcludedItem == false)
                    {
                        // Entries that are null or one character long are ignored. Once a match is
                        // found, the remaining entries are skipped.
                        if (ItemsToExclude[i] != null && ItemsToExclude[i].Length > 1 && path.IndexOf(ItemsToExclude[i]) >= 0)
                        {
                            isExcludedItem = true;
                        }
                    }
                }
            }

            var originalPath = path;
            tex = new Texture2D(32, 32, TextureFormat.ARGB4444, false, false);

            tex.name = "load_texture444_" + path + "_" + UnityEngine.Random.Range(0, 10000).ToString();
            tex.filterMode = mode;
            tex.wrapMode = TextureWrapMode.Clamp;

            if (storageType == StorageType.StreamingAssets)
            {
                path = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, originalPath);
            }
            
            byte[] fileData = null;
            
            
            using (var www = new WWW(path))
            {
                while (!www.isDone)
                {

                }
				UnityEngine.Debug.LogError("LoadTexture URL = " + www.url + ", " + www.size);
                www.LoadImageIntoTexture(tex);
            }


            if (!isExcludedItem)
            {
                // GetPixels32 returns pixels row by row, so copying each alpha value gives exactly
                // width times height bytes, the raw layout Alpha8 expects.
                Color32[] c32s = tex.GetPixels32();
                byte[] alpChanals = new byte[tex.width * tex.height];

                Texture2D.Destroy(tex);
                // Width and height are still readable, because Unity delays the destruction of an
                // object until the end of the frame.
                tex = new Texture2D(tex.width, tex.height, TextureFormat.Alpha8, false, false);
                tex.name = "load_texture4444_2_" + path + "_" + UnityEngine.Random.Range(0, 10000).ToString();
                tex.filterMode = mode;
                tex.wrapMode = TextureWrapMode.Clamp;

                for (int i = 0; i < c32s.Length; i++)
                {
                    alpChanals[i] = c32s[i].a;
                }
                tex.LoadRawTextureData(alpChanals);

                alpChanals = null;
                c32s = null;
            }




            fileData = null;


        }

		/// <summary>
		/// Documents maps to persistentDataPath and StreamingAssets to streamingAssetsPath, each
		/// combined with the folder name. Any other storage type throws ArgumentException.
		/// </summary>
		public static string FormDirPath(StorageType storageType, string dirName)
		{
			string dirPath;
			switch (storageType)
			{
				case StorageType.Documents:
					dirPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, dirName);
					break;
				case StorageType.StreamingAssets:
					dirPath = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, dirName);
					break;
				default:
					throw new System.ArgumentException();
			}

		    return dirPath;
		}

		public static string FormUrl(StorageType storageType, string dirName, string texName)
		{
			string url;
			switch (storageType)
			{
				case StorageType.Documents:
					var localPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, dirName);
					url = "file://" + System.IO.Path.Combine(localPath, texName + ".png");
					break;
				case StorageType.StreamingAssets:
					url = dirName + "/" + texName + ".png";
					break;
				default:
					throw new System.ArgumentException();
			}

		    return url;
		}

        /// <summary>
        /// An empty dictionary marks saving as finished at once, so pollers do not wait forever.
        /// PNG encoding uses Unity texture APIs and stays on the calling main thread; only the file
        /// writes move to the thread pool.
        /// </summary>
        protected void SaveTexturesAsync(Dictionary<string, Texture2D> toSave)
        {
            if (toSave.Count == 0)
            {
                _asyncSavingFinished = true;
                return;
            }
            Dictionary<string, byte[]> bytesDict = new Dictionary<string, byte[]>(toSave.Count);
            foreach (var texSave in toSave)
            {
                bytesDict.Add(texSave.Key, texSave.Value.EncodeToPNG());
            }
            ThreadPool.QueueUserWorkItem(new WaitCallback(SaveBytes), bytesDict);
        }

        /// <summary>
        /// Runs on a pool thread. File.Create overwrites existing files and needs the directory to
        /// exist. An exception from any write stops the loop before the flag is set.
        /// </summary>
        private void SaveBytes(object bytes)
        {
            Dictionary<string, byte[]> bytesDict = bytes as Dictionary<string, byte[]>;
            foreach (var texSave in bytesDict)
            {
                using (FileStream fs = File.Create(texSave.Key))
                {
                    fs.Write(texSave.Value, 0, texSave.Value.Length);
                }
            }

            _asyncSavingFinished = true;

        }

        /// <summary>
        /// Creates the target folder if needed and writes "name.png" synchronously. It returns the
        /// FormUrl form of the path rather than the file path.
        /// </summary>
        public static string SaveTexture(Texture2D tex, StorageType storageType, string dirName, string texName)
        {
            var dirPath = FormDirPath(storageType, dirName);
            var url = FormUrl(storageType, dirName, texName);
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }

            dirPath = dirPath + "/" + texName + ".png";
            var data = tex.EncodeToPNG();
            using (var fs = System.IO.File.Create(dirPath))
            {
                fs.Write(data, 0, data.Length);
            }
            return url;
        }
        /// <summary>
        /// Writes a timestamp-named PNG in persistentDataPath, passes it to the Android plugin's
        /// gallery save and shows an alert with the path. It returns the plugin's result.
        /// </summary>
        public static bool SaveTextureToGalery(Texture2D tex, string title)
        {
            var data = tex.EncodeToPNG();
            var dateTimeText = System.DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss");
            var filePath = System.IO.Path.Combine(Application.persistentDataPath, ("ColoringBook_" + dateTimeText + ".png"));
            File.WriteAllBytes(filePath, data);

            var result = Prime31.EtceteraAndroid.saveImageToGallery(filePath, title);

            Prime31.EtceteraAndroid.showAlert("Picture saved to - " + filePath, string.Empty, "OK");
            return result;
        }
        /// <summary>
        /// Reuses the single file "tmpImage.png", so each share overwrites the previous image
        /// before opening the native share intent.
        /// </summary>
        public static void ShareImage(Texture2D tex)
        {
            byte[] data = tex.EncodeToPNG();
            string filePath = System.IO.Path.Combine(Application.persistentDataPath, "tmpImage.png");
            File.WriteAllBytes(filePath, data);

            Prime31.EtceteraAndroid.shareImageWithNativeShareIntent(filePath, string.Empty);

        }


    }
}
