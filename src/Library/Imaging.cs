/*
 * Converts images between files, byte arrays and WPF BitmapImage objects. BinaryToImage decodes
 * bytes while its stream is still open, FileToBinary reads a whole file into memory, and
 * FileToImage points a bitmap at a path or URI.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace POS.Library
{
    public static class Imaging
    {
        public static BitmapImage BinaryToImage(byte[] array)
        {
            using (var ms = new System.IO.MemoryStream(array))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit read every pixel now, so the image stays usable after the
                // using block disposes the memory stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                return image;
            }
        }

        public static byte[] FileToBinary(string filePath)
        {
            using (System.IO.FileStream stream = new FileStream(filePath, FileMode.Open, System.IO.FileAccess.Read))
            {
                using (var binaryReader = new BinaryReader(stream))
                {
                    return binaryReader.ReadBytes((int)stream.Length);
                }
            }
        }

        public static BitmapImage FileToImage(string FilePath)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(FilePath,UriKind.RelativeOrAbsolute);
            image.EndInit();
            return image;
        }

    }
}
