using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ServiceConfig.Model;

namespace ServiceConfig.Controller
{
    /// <summary>
    /// Process-wide cache of loaded images keyed by file path, shared across threads.
    /// </summary>
    public class ImageController
    {
        static ConcurrentDictionary<string, GameConfigImage> ImageSet = new ConcurrentDictionary<string, GameConfigImage>();

        /// <summary>
        /// Returns null for an empty or missing path. A cached entry is returned as is, even if the
        /// file changed on disk after loading.
        /// </summary>
        public static GameConfigImage LoadImage(string filePath)
        {
            if (String.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }

            // The check and the add are not atomic, so two threads may both load the same file;
            // GetOrAdd keeps the first and hands it to both, since GetImagePath finds only cached
            // images.
            if (ImageSet.TryGetValue(filePath, out GameConfigImage cached))
            {
                return cached;
            }
            else
            {
                GameConfigImage configImage = new GameConfigImage();
                configImage.FilePath = filePath;

                // The image keeps its own stream over the file's bytes, since GDI+ reads from it for
                // the image's lifetime, and the file stays unlocked.
                configImage.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(filePath)));

                return ImageSet.GetOrAdd(filePath, configImage);
            }
        }

        /// <summary>
        /// Matches by reference, so only the exact Image instance handed out by LoadImage is found;
        /// removing does not dispose the image.
        /// </summary>
        public static void RemoveImage(Image image)
        {
            string imagePath = "";
            foreach (var pair in ImageSet)
            {
                if (pair.Value.Image == image)
                {
                    imagePath = pair.Key;
                    break;
                }
            }

            if (!String.IsNullOrEmpty(imagePath))
            {
                GameConfigImage config;
                ImageSet.TryRemove(imagePath, out config);
            }
        }

        /// <summary>
        /// Returns an empty string for null or for an image that did not come from the cache.
        /// </summary>
        public static string GetImagePath(Image image)
        {
            if (image == null)
            {
                return "";
            }

            foreach (var pair in ImageSet)
            {
                if (pair.Value.Image == image)
                {
                    return pair.Key;
                }
            }

            return "";
        }
    }
}
