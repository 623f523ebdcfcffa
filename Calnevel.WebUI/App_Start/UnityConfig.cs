/*
 * Builds a Unity container that maps each business and data-access interface to its concrete
 * class, then installs it as the MVC dependency resolver so controllers that ask for these
 * interfaces in their constructors receive them. RegisterComponents must run at startup, before
 * any such controller is created.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.DataAccessLayer.Repositories;
using System.Web.Mvc;
using Unity;
using Unity.AspNet.Mvc;

namespace Calnevel.WebUI.App_Start
{
    public static class UnityConfig
    {
        public static void RegisterComponents()
        {
            var container = new UnityContainer();

            // With no lifetime manager given, Unity creates a new UnitOfWork on each resolution,
            // so separately resolved objects do not share one.
            container.RegisterType<IUnitOfWork, UnitOfWork>();
            container.RegisterType<IProductService, ProductService>();
            container.RegisterType<IAdminService, AdminService>();
            container.RegisterType<IActivityService, ActivityService>();
            container.RegisterType<IOrderService, OrderService>();
            container.RegisterType<ICategoryService, CategoryService>();
            container.RegisterType<IStockService, StockService>();
            container.RegisterType<ILicenseApiService, LicenseApiService>();

            DependencyResolver.SetResolver(new UnityDependencyResolver(container));
        }
    }
}
