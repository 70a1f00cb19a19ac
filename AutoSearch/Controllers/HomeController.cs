/*
 * Renders the static home, about and contact pages, passing a fixed message to the last two.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace AutoSearch.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult About()
        {
           
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}
