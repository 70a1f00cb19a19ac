/*
 * Starts the MVC site with one route, {controller}/{action}/{id} defaulting to Home/Index, and
 * installs a controller factory so controllers can be built with repositories.
 */
using AutoSearchModel;
using AutoSearchModel.DB.Repositories.EF;
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace AutoSearch
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
            ControllerBuilder.Current.SetControllerFactory(new RepositoryControllerFactory());
        }
    }

    /// <summary>
    /// Hands the repositories to the controllers that take them; the others are built as MVC does.
    /// </summary>
    public class RepositoryControllerFactory : DefaultControllerFactory
    {
        protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
        {
            if (controllerType == null || controllerType.GetConstructor(Type.EmptyTypes) != null)
                return base.GetControllerInstance(requestContext, controllerType);
            // Controllers with no parameterless constructor get new AutoMark, AutoModel,
            // AutoCorpus and listing repositories on each call, matched by position, so their
            // constructor must take them in this order.
            return (IController)Activator.CreateInstance(controllerType, new BaseRepositoryEF<AutoMark>(), new AutoModelRepository(), new BaseRepositoryEF<AutoCorpus>(), new AdviceRepository());
        }
    }
}
