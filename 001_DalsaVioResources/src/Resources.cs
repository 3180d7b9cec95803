/*
 * Loads a XAML resource dictionary once and serves its entries by key as WPF images, GDI+ bitmaps,
 * icons, strings, colors, pack URIs or typed lists. Bitmaps are converted from the WPF images and
 * cached per key, so repeated calls return the same instance. The static constructor also swaps
 * ErrorProvider's default icon through reflection, using a bitmap fetched through this same class,
 * so the dictionary must be merged before that step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Collections;
using System.Windows.Media;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Icon = System.Drawing.Icon;
using Bitmap = System.Drawing.Bitmap;

using Image = System.Drawing.Image;
using Color = System.Drawing.Color;

using DalsaVio._Resources;


namespace DalsaVio._Resources
{
    public static class Resources
    {
        private static ResourceDictionary resourceDict = new ResourceDictionary();
        
        static Resources()
        {
            // Must run before the icon swap below, which reads an image from this dictionary.
            resourceDict.MergedDictionaries.Add(System.Windows.Application.LoadComponent(new Uri("DalsaVio._Resources;component/resources.xaml", UriKind.Relative)) as ResourceDictionary);
            // Change the default icon used by the ErrorProvider control
            var fifoDefault = typeof(ErrorProvider).GetField("defaultIcon", BindingFlags.Static | BindingFlags.NonPublic);
            if (fifoDefault != null)
            {
                // This re-enters GetBitmap during static construction; that works because static
                // field initializers, including the bitmap cache, run before this constructor
                // body.
                fifoDefault.SetValue(null, Icon.FromHandle(Shared.generic_notification_warning.GetHicon()));
            }
        }

        /// <summary>
        /// Entries are never removed, and every caller receives the same cached Bitmap, so
        /// disposing one breaks later callers for that key.
        /// </summary>
        private static Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

        public static BitmapImage GetBitmapImage(string key)
        {
            // A missing key yields null; an entry of another type throws InvalidCastException.
            return (BitmapImage)resourceDict[key];
        }

        public static Bitmap GetBitmap(string key)
        {
            if (bitmaps.TryGetValue(key, out var bmp))
            {
                return bmp;
            }

            using (var ms = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                // A missing key gives null here and is reported as FileNotFoundException carrying
                // the key.
                BitmapImage itemBmp = (BitmapImage)resourceDict[key];
                if (itemBmp == null)
                {
                    throw new FileNotFoundException(key);
                }
                // Encoding to PNG and decoding with GDI+ converts the WPF image into a Bitmap
                // while keeping its alpha channel.
                encoder.Frames.Add(BitmapFrame.Create(itemBmp));
                encoder.Save(ms);
                using (var decoded = new Bitmap(ms))
                {
                    // Copy the pixels so the cached bitmap does not depend on the stream.
                    bmp = new Bitmap(decoded);
                }
                // Caching happens only after a successful conversion, so a failed key is retried
                // on the next call.
                bitmaps.Add(key, bmp);
                return bmp;
            }
        }

        public static Icon GetIcon(string key)
        {
            Uri uri = GetUri(key);
            return uri == null ? null : new Icon(System.Windows.Application.GetResourceStream(uri).Stream);
        }

        public static string GetString(string key)
        {
            return (string)resourceDict[key];
        }

        public static System.Windows.Media.Color GetMediaColor(string key)
        {
            return (System.Windows.Media.Color)resourceDict[key];
        }
        
        public static bool TryGetMediaColor(string key, out System.Windows.Media.Color color)
        {
            // A missing key gives null and returns false; an entry that is not a Color throws on
            // unboxing.
            object o = resourceDict[key];
            if (o == null)
            {
                color = default;
                return false;
            }
            color = (System.Windows.Media.Color) o;
            return true;
        }
        
        public static Color GetColor(string key)
        {
            System.Windows.Media.Color kColor;
            if (!TryGetMediaColor(key, out kColor)) throw new FileNotFoundException(key);
            // Channels copy one for one, e.g. A=255, R=0, G=128, B=255 gives the same ARGB GDI+
            // color.
            return Color.FromArgb(kColor.A, kColor.R, kColor.G, kColor.B);
        }

        public static Color GetColorOrDefault(string key, Color defaultColor)
        {
            System.Windows.Media.Color kColor;
            if (!TryGetMediaColor(key, out kColor)) return defaultColor;
            return Color.FromArgb(kColor.A, kColor.R, kColor.G, kColor.B);
        }

        public static string GetPath(string key)
        {
            try
            {
                BitmapImage itemBmp = (BitmapImage)resourceDict[key];
                // A UriSource of "img/a.png" yields "/DalsaVio._Resources;component/img/a.png"; a
                // missing key, non-image entry or null UriSource throws and returns null.
                return String.Format("/DalsaVio._Resources;component/{0}", itemBmp.UriSource.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }
        
        public static Uri GetUri(string key)
        {
            string path = GetPath(key);
            return path == null ? null : new Uri(String.Format("pack://application:,,,{0}", path));
        }

        private static void GetResourcesRecOfType<T>(ResourceDictionary dico, List<KeyValuePair<string, T>> list)
        {
            foreach (DictionaryEntry entry in dico)
            {
                // Only exact type matches are kept, so subclasses of T are skipped; a non-string
                // key throws on the cast.
                if (entry.Value.GetType() == typeof(T))
                {
                    list.Add(new KeyValuePair<string, T>((string)entry.Key, (T)entry.Value));
                }
            }
            // Entries of this dictionary come before those of merged ones, and a key present in
            // several dictionaries appears once per dictionary.
            foreach (ResourceDictionary sub_dico in dico.MergedDictionaries)
            {
                GetResourcesRecOfType(sub_dico, list);
            }
        }

        public static IEnumerable<KeyValuePair<string, T>> GetResourcesOfType<T>()
        {
            // A fresh list is built on every call, so callers get a snapshot.
            List<KeyValuePair<string, T>> list = new List<KeyValuePair<string, T>>();
            GetResourcesRecOfType(resourceDict, list);
            return list;
        }
    }

}
