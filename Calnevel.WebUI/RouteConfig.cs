/*
 * Sets up URL routing. Attribute routes are mapped before the conventional route, so they are
 * matched first.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Calnevel.WebUI
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            routes.MapMvcAttributeRoutes();

            // A bare "/" resolves to Login/Index, and the id segment may be left out.
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Login", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
