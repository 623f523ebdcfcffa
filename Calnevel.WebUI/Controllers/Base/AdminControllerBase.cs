/*
 * Copies the admin login stored in session state into properties before each derived controller
 * runs, so actions can check them without touching the session themselves.
 */
using Calnevel.EntityLayer.Models;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers.Base
{
    public class AdminControllerBase : Controller
    {
        public bool IsLoginAdmin { get; private set; }
        public int LoginAdminID { get; private set; }
        public string LoginAdminNameSurname { get; set; }
        public Admin LoginAdminEntity { get; private set; }

        protected override void Initialize(System.Web.Routing.RequestContext requestContext)
        {
            // Only the AdminID key decides the login; without it every property keeps its default
            // (false, 0, null), which is why derived controllers test LoginAdminID > 0.
            if (requestContext.HttpContext.Session["AdminID"] != null)
            {
                IsLoginAdmin = true;
                LoginAdminID = (int)requestContext.HttpContext.Session["AdminID"];
                LoginAdminNameSurname = (string)requestContext.HttpContext.Session["AdminLoginNameSurname"];
                LoginAdminEntity = (Admin)requestContext.HttpContext.Session["AdminLoginUser"];
            }

            // The base call runs after the properties are set and builds the controller context
            // the actions use.
            base.Initialize(requestContext);
        }
    }
}
