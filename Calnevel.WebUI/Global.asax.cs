/*
 * Runs once at startup: it registers areas, initializes the database with the password hash
 * function passed in, sets up Unity dependency registrations, then maps routes.
 */
using Calnevel.BusinessLayer.Helper;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.WebUI.App_Start;
using System.Web.Mvc;
using System.Web.Routing;
using Unity;

namespace Calnevel.WebUI
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            // PasswordHasher.HashPassword is passed as a delegate for the initializer to use.
            DbInitializer.Initialize(PasswordHasher.HashPassword);
            UnityConfig.RegisterComponents();
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
