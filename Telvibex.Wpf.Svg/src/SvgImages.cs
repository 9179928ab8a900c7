/*
 * Turns SVG data into WPF bitmap images using a SharpVectors stream converter supplied by the
 * caller. Each method wraps the input bytes in a memory stream, converts them into a second memory
 * stream, then rewinds that output and decodes it into a BitmapImage. Both return null if
 * conversion reports failure or anything throws.
 */
using SharpVectors.Converters;
using System;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;

namespace Telvibex.Wpf.Svg
{
    public class SvgImages
    {

        public static BitmapImage SvgByteArrayToBitmapImage(StreamSvgConverter conv, byte[] byteArray)
        {
            try
            {
                BitmapImage bitmapImage = null;
                MemoryStream output = new MemoryStream();
                using (MemoryStream input = new MemoryStream(byteArray))
                {
                    if (conv.Convert(input, output))
                    { 
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        // OnLoad makes the image read the whole stream during EndInit.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        // The decoder reads from the current position, so the stream is rewound to
                        // the start of the converted output.
                        output.Position = 0;
                        bitmapImage.StreamSource = output; 
                        bitmapImage.EndInit();
                    }
                }
                return bitmapImage;
            } catch (Exception ex) { 
                return null;
            } 
        }

        public static BitmapImage SvgTextToBitmapImageData(StreamSvgConverter conv, string svgAsText, out byte[] bitmapBytes)
        {
            // The bytes stay null unless conversion succeeds, so callers get no bytes whenever the
            // returned image is null.
            bitmapBytes = null;
            try
            {
                // The SVG text is encoded as UTF-8 before conversion.
                byte[] byteArray = Encoding.UTF8.GetBytes(svgAsText);
                BitmapImage bitmapImage = null; 
                MemoryStream output = new MemoryStream();
                using (MemoryStream input = new MemoryStream(byteArray))
                {
                    if (conv.Convert(input, output))
                    {
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        output.Position = 0;
                        bitmapImage.StreamSource = output;
                        bitmapImage.EndInit();
                        bitmapBytes = output.GetBuffer(); 
                    }
                }
                return bitmapImage;
            }
            catch (Exception ex)
            {
                bitmapBytes = null;
                return null;
            }
        } 
    }
}
