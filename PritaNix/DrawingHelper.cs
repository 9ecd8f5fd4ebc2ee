/*
 * Builds storyboard-ready DoubleAnimations that target an element by its registered name, and
 * rewrites an image as a JPEG within a pixel budget. The animations only become useful once they
 * are added to a Storyboard and begun on an element in whose name scope the target name is
 * registered. Image scaling works out a target size by shrinking the width step by step, then
 * decodes the source again at that width before encoding it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace PritaNix{
    public static class DrawingHelper {

        /// <summary>
        /// Uses a default duration of 0.5 s; the overload below is the one that builds the
        /// animation.
        /// </summary>
        public static DoubleAnimation OpacityInAnimation(string target)
        {
            return OpacityInAnimation(target, TimeSpan.FromSeconds(0.5));
        }

        public static DoubleAnimation OpacityInAnimation(string target, TimeSpan time)
        {
            DoubleAnimation downAnimation = new DoubleAnimation();
            downAnimation.From = 0.0;
            downAnimation.To = 1.0;
            downAnimation.Duration = new Duration(time);
            Storyboard.SetTargetName(downAnimation, target);
            Storyboard.SetTargetProperty(downAnimation, new PropertyPath(UIElement.OpacityProperty));
            return downAnimation;
        }

        /// <summary>
        /// Sets only the target name, so the caller must set the target property before the
        /// Storyboard can run it. Running from 180 to -180 turns the target one full turn
        /// backwards.
        /// </summary>
        public static DoubleAnimation ReverseRotationAnimation(string target, TimeSpan time)
        {
            DoubleAnimation downAnimation = new DoubleAnimation();
            downAnimation.From = 180;
            downAnimation.To = -180;
            downAnimation.Duration = new Duration(time);
            Storyboard.SetTargetName(downAnimation, target);
            return downAnimation;
        }

        public static DoubleAnimation OpacityOutAnimation(string target)
        {
            return OpacityOutAnimation(target, TimeSpan.FromSeconds(0.5));
        }

        public static DoubleAnimation OpacityOutAnimation(string target, TimeSpan time)
        {
            DoubleAnimation downAnimation = new DoubleAnimation();
            downAnimation.From = 1.0;
            downAnimation.To = 0.0;
            downAnimation.Duration = new Duration(time);
            Storyboard.SetTargetName(downAnimation, target);
            Storyboard.SetTargetProperty(downAnimation, new PropertyPath(UIElement.OpacityProperty));
            return downAnimation;
        }

        /// <summary>
        /// Writes a JPEG at quality 80 to outPutFile, replacing any existing file, and returns its
        /// file Uri. The pixel budget applied is maxPixel. An image already within it is re-encoded
        /// at its decoded size.
        /// </summary>
        public static Uri ScaleImage(Uri uri, string outPutFile, int maxPixel)
        {
            // 1. read old pic
            BitmapImage oldBitmapImage = new BitmapImage(uri);
            // Example: a 400×300 image with maxPixel 100000 has a scale of 0.75. The width drops
            // until width²×0.75 ≤ 100000, which gives 365×273.75.
            Size newSize = scalePixelByWidth(oldBitmapImage.PixelWidth, oldBitmapImage.PixelHeight, maxPixel);

            // Only the width is compared. Setting DecodePixelWidth alone keeps the aspect ratio,
            // so the height follows from it.
            if (oldBitmapImage.PixelWidth != newSize.Width)
            {
                oldBitmapImage = new BitmapImage();
                oldBitmapImage.BeginInit();
                oldBitmapImage.DecodePixelWidth = (int)newSize.Width;
                oldBitmapImage.UriSource = uri;
                oldBitmapImage.EndInit();
            }

            using (FileStream stream = new FileStream(outPutFile, FileMode.Create))
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.FlipHorizontal = false;
                encoder.FlipVertical = false;
                encoder.QualityLevel = 80;
                encoder.Rotation = System.Windows.Media.Imaging.Rotation.Rotate0;
                encoder.Frames.Add(BitmapFrame.Create(oldBitmapImage));
                encoder.Save(stream);
            }
            return new Uri(outPutFile);
        }

        

        /// <summary>
        /// Lowers the width by one pixel per pass and recomputes the height from the original ratio
        /// until the area fits maxPixel. The number of passes therefore grows with how far the
        /// image is over budget, and an image already within budget comes back unchanged.
        /// </summary>
        private static Size scalePixelByWidth(double width, double height, int maxPixel)
        {
            double scale = height / width;
            while (width * height > maxPixel)
            {
                width--;
                height = width * scale;
            }
            return new Size(width, height);

        }
    }
}
