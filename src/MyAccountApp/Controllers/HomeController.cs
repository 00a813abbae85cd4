/*
 * Serves the session's users entry as JSON to GET requests, which MVC refuses to do unless
 * AllowGet is passed.
 */
using System.Web.Mvc;
using EVROLIN.MyAccountApp;

namespace MyAccountApp.Controllers
{
    [LoggingFilter]
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return Json(Session["users"], JsonRequestBehavior.AllowGet);
        }
    }
}
