using System.Collections.Generic;
using System.IO;
using System.Web;

namespace AutoSearch.Infrastructure.Helpers
{
    public static class FileSystemHelper
    {
        const string folder = "Images"; //папка сайта с загруженными изображениями

        /// <summary>
        /// Saves each uploaded file as name_N.ext in the site's Images folder and returns its
        /// address on the domain; null entries (empty file fields) and a null list save nothing.
        /// </summary>
        public static IEnumerable<string> SaveImages(IEnumerable<HttpPostedFileBase> imgs, string name, string domain)
        {
            List<string> res = new List<string>();
            if (imgs == null)
                return res;
            string dir = HttpContext.Current.Server.MapPath("~/" + folder);
            Directory.CreateDirectory(dir);
            int n = 0;
            foreach (HttpPostedFileBase img in imgs)
            {
                if (img == null)
                    continue;
                string file = name + "_" + n++ + Path.GetExtension(img.FileName);
                img.SaveAs(Path.Combine(dir, file));
                res.Add("http://" + domain + "/" + folder + "/" + file);
            }
            return res;
        }
    }
}
