/*
 * Collects general helpers: pack-URI building and resource probing for the PritaNix assembly,
 * process launching that reports failure as null, list-to-text joining, size-limited bitmap
 * decoding, and a null check along a property path. The path check uses IsNullVisitor, which walks
 * an expression from the root outward and reads each property on the current object in turn.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Reflection;


namespace PritaNix
{
    public static class Helper
    {
        public const string PACKURI_prefix = "pack://application:,,,/";

        public const string PACKURI_format = "pack://application:,,,/{0};component/{1}";

        private const string PRITANIX = "PritaNix";

        public static Process CreateProcess(string process)
        {
            return CreateProcess(process, "");
        }

        /// <summary>
        /// Looks under Images/ in the PritaNix assembly. A name ending in .png or .jpg is returned
        /// without checking that it exists. Otherwise .png, .jpg and .ico are tried in that order,
        /// and null is returned if none loads. For example, "logo" gives Images/logo.png if that
        /// resource loads.
        /// </summary>
        public static string CreatePritaNixImagePackUri(string filename)
        {
            filename = "Images/" + filename;
            if (filename.EndsWith(".png")|| filename.EndsWith(".jpg"))
                return string.Format(PACKURI_format, PRITANIX, filename);
            var uri = string.Format(PACKURI_format, PRITANIX, filename + ".png");
            if (IsResourceExists(uri))
                return uri;
            uri = string.Format(PACKURI_format, PRITANIX, filename + ".jpg");
            if (IsResourceExists(uri))
                return uri;
            uri = string.Format(PACKURI_format, PRITANIX, filename + ".ico");
            if (IsResourceExists(uri))
                return uri;

            return null;
        }

        public static string CreatePackUriFromRelativePath(string AssemblyName,string Path)
        {
            return string.Format(PACKURI_format, AssemblyName, Path);
        }
   
        /// <summary>
        ///  tests whether the resource behind the uri can be loaded
        /// </summary>
        /// <param name="uristring"></param>
        /// <returns>returns true if the resource is found, otherwise false</returns>
        public static bool IsResourceExists(string uristring)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(uristring))
                    return false;
                Uri t = new Uri(uristring);

                // A null result from GetResourceStream still gives true; only an exception or a
                // blank string gives false.
                Application.GetResourceStream(t)?.Stream.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Any exception from Process.Start is caught, so a failed launch returns null.
        /// Process.Start can also return null on its own, so callers must handle null either way.
        /// </summary>
        public static Process CreateProcess(string process, string args)
        {
            Process p = null;
            try
            {
                p = Process.Start(process, args);
            }
            catch
            {}
            return p;
        }

        /// <summary>
        /// Each element is appended through string concatenation. Trace for [A, B, C]: after A, i+2
        /// is 2, not 3, so ", " is added; after B, i+2 is 3, so " &amp; " is added; after C nothing
        /// is added, giving "A, B &amp; C". One element gives just that element, and an empty array
        /// gives "".
        /// </summary>
        public static string ListToText<MyType>(MyType[] list)
        {
            string s = String.Empty;
            for (int i = 0; i < list.Length;i++ )
            {
                s += list[i];
                if ((i+2) == list.Length)
                    s += " & ";
                else if ((i+1) != list.Length)
                    s += ", ";
            }
            return s;
        }

        /// <summary>
        /// Erstellt ein BitmapImage von der übergebenen Uri und Größe.
        /// </summary>
        /// <param name="uri">Uri des Bildes</param>
        /// <param name="width">Breite des erstellten BitmapImage</param>
        /// <param name="height">Höhe des erstellten BitmapImage</param>
        /// <returns>BitmapImage</returns>
        public static BitmapImage CreateBitmap(System.Uri uri, int width, int height)
        {
            var image = new BitmapImage();

            image.BeginInit();
            // With both decode sizes set, the image is decoded to exactly width×height and its
            // aspect ratio is not kept.
            image.DecodePixelHeight = height; //Attribute für die Speichernutzungsreduktion
            image.DecodePixelWidth = width;
            image.UriSource = uri;
            image.EndInit();

            return image;
        }

        /// <summary>
        /// base.VisitMember visits the inner expression first, so for x =&gt; x.A.B property A is
        /// read from the root before B is read from A's value. Once IsNull is true it stays true,
        /// and no further reads happen.
        /// </summary>
        public class IsNullVisitor : ExpressionVisitor
        {
            public bool IsNull { get; private set; }
            public object CurrentObject { get; set; }

            protected override System.Linq.Expressions.Expression VisitMember(MemberExpression node)
            {
                base.VisitMember(node);
                if (CheckNull())
                    return node;

                // Every member on the path must be a property; a field member makes this cast
                // throw.
                var pi = (PropertyInfo)node.Member;
                CurrentObject = pi.GetValue(CurrentObject, null);

                CheckNull();

                return node;

            }

            private bool CheckNull()
            {
                if (CurrentObject == null)
                    IsNull = true;

                return IsNull;
            }	
	     }

	    /// <summary>
	    /// Returns true if the root or any property value along the path, including the last one,
	    /// is null.
	    /// </summary>
	    public static bool IsNull<T>(this T root, Expression<Func<T, object>> getter)
	    {
		    var visitor = new IsNullVisitor();
            visitor.CurrentObject = root;
		    visitor.Visit(getter); 
		    return visitor.IsNull;
        }

        public delegate void Event<type>(object sender, type e);
    }
}
