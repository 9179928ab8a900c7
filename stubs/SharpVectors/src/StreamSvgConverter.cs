// Stand-in for SharpVectors' StreamSvgConverter (SVG to bitmap), which no registry here serves: a plain renderer of
// the basic SVG shapes (path, rect, circle, ellipse, line, polyline, polygon inside svg/g) with fill, stroke and
// stroke-width, written as PNG. Text, transforms, styles, gradients and the rest of SVG are not drawn.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace SharpVectors.Converters
{
    public class StreamSvgConverter
    {
        /// <summary>
        /// Renders the SVG of the input stream as PNG into the output stream; false when the input is no SVG.
        /// </summary>
        public bool Convert(Stream svgStream, Stream outputStream)
        {
            XElement svg;
            try
            {
                svg = XDocument.Load(svgStream).Root;
            }
            catch (Exception)
            {
                return false;
            }

            if (svg?.Name.LocalName != "svg")
                return false;

            var viewBox = ((string)svg.Attribute("viewBox"))?.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
            var width = Number((string)svg.Attribute("width")) ?? viewBox?[2] ?? 100;
            var height = Number((string)svg.Attribute("height")) ?? viewBox?[3] ?? 100;

            var drawing = new DrawingGroup();
            if (viewBox?.Length == 4)
                drawing.Transform = new MatrixTransform(width / viewBox[2].Value, 0, 0, height / viewBox[3].Value,
                    -viewBox[0].Value * width / viewBox[2].Value, -viewBox[1].Value * height / viewBox[3].Value);
            // Descendants also reaches shapes inside defs, symbol, clipPath and similar elements
            // and draws them, whereas SharpVectors, following SVG, does not draw the contents of
            // defs directly.
            foreach (var element in svg.Descendants())
                AddShape(drawing, element);

            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.PushClip(new RectangleGeometry(new Rect(0, 0, width, height)));
                context.DrawDrawing(drawing);
            }

            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(outputStream);
            return true;
        }

        private static void AddShape(DrawingGroup drawing, XElement element)
        {
            double N(string name) => Number((string)element.Attribute(name)) ?? 0;
            Geometry geometry;
            switch (element.Name.LocalName)
            {
                case "path":
                    geometry = Geometry.Parse((string)element.Attribute("d") ?? string.Empty);
                    break;
                case "rect":
                    geometry = new RectangleGeometry(new Rect(N("x"), N("y"), N("width"), N("height")), N("rx"), N("ry"));
                    break;
                case "circle":
                    geometry = new EllipseGeometry(new Point(N("cx"), N("cy")), N("r"), N("r"));
                    break;
                case "ellipse":
                    geometry = new EllipseGeometry(new Point(N("cx"), N("cy")), N("rx"), N("ry"));
                    break;
                case "line":
                    geometry = new LineGeometry(new Point(N("x1"), N("y1")), new Point(N("x2"), N("y2")));
                    break;
                case "polyline":
                case "polygon":
                    var closed = element.Name.LocalName == "polygon" ? "Z" : string.Empty;
                    geometry = Geometry.Parse("M" + (string)element.Attribute("points") + closed);
                    break;
                default:
                    return;
            }

            // SVG fills black unless told otherwise and strokes nothing.
            var fill = Paint(Inherited(element, "fill") ?? "black");
            var stroke = Paint(Inherited(element, "stroke"));
            var pen = stroke == null ? null : new Pen(stroke, Number(Inherited(element, "stroke-width")) ?? 1);
            drawing.Children.Add(new GeometryDrawing(fill, pen, geometry));
        }

        private static string Inherited(XElement element, string name)
        {
            return element.AncestorsAndSelf().Select(m => (string)m.Attribute(name)).FirstOrDefault(m => m != null);
        }

        private static Brush Paint(string value)
        {
            if (value == null || value == "none")
                return null;
            // Only colors that the WPF ColorConverter knows are read; a value such as url(#id),
            // currentColor or rgb(...) throws here, whereas SharpVectors resolves these.
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
        }

        private static double? Number(string value)
        {
            if (value == null)
                return null;
            // Only the leading number is kept, so any unit is dropped and 10mm reads as 10 user
            // units, unlike SharpVectors, which converts units.
            var digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-' || c == 'e' || c == 'E').ToArray());
            return double.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : (double?)null;
        }
    }
}
