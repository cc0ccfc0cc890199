// Stand-in for Prime31's Etcetera Android plug-in (Prime31.EtceteraAndroid, not available here): gallery, alert and share on this machine.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
    public static partial class EtceteraAndroid
    {
        // What the plug-in did, for tests: the gallery copies, the alerts ("title | message | button") and the shared files.
        public static readonly List<string> GalleryImages = new List<string>();
        public static readonly List<string> Alerts = new List<string>();
        public static readonly List<string> SharedImages = new List<string>();

        static EtceteraAndroid()
        {
            EngineLoop.OnReset += () =>
            {
                GalleryImages.Clear();
                Alerts.Clear();
                SharedImages.Clear();
            };
        }

        // The device gallery is the folder Gallery under Documents: the picture is copied there.
        public static bool saveImageToGallery(string pathToPhoto, string title)
        {
            if (!File.Exists(pathToPhoto))
            {
                Debug.Log("[Etcetera] saveImageToGallery: no file " + pathToPhoto);
                return false;
            }
            string galleryDir = Path.Combine(Application.persistentDataPath, "Gallery");
            Directory.CreateDirectory(galleryDir);
            string copy = Path.Combine(galleryDir, Path.GetFileName(pathToPhoto));
            File.Copy(pathToPhoto, copy, true);
            GalleryImages.Add(copy);
            Debug.Log("[Etcetera] saved image '" + title + "' to the gallery: " + copy);
            return true;
        }

        public static void showAlert(string title, string message, string positiveButton)
        {
            Alerts.Add(title + " | " + message + " | " + positiveButton);
            Debug.Log("[Etcetera] alert: " + title + " | " + message + " [" + positiveButton + "]");
        }

        public static void shareImageWithNativeShareIntent(string pathToImage, string chooserText)
        {
            SharedImages.Add(pathToImage);
            Debug.Log("[Etcetera] share sheet opened for " + pathToImage + " (nothing shares on this machine)");
        }
    }
}
