/*
 * Serves the list of models for a chosen mark as JSON, for cascading selects on client pages.
 */
using AutoSearchModel.DB.Repositories.Interfaces;
using System.Web;
using System.Web.Mvc;

namespace AutoSearch.Controllers
{
    public class CommonController: Controller
    {
        IBaseRepository<AutoSearchModel.AutoMark> marks;
        IAutoModelRepository models;
        IBaseRepository<AutoSearchModel.AutoCorpus> corpuses;
        IAdviceRepository advices;

        public CommonController(IBaseRepository<AutoSearchModel.AutoMark> imrk, IAutoModelRepository imdl, IBaseRepository<AutoSearchModel.AutoCorpus> icrps, IAdviceRepository iadv)
        {
            marks = imrk;
            models = imdl;
            corpuses = icrps;
            advices = iadv;
        }

        public JsonResult Get_Automodels(int markId)
        {
            // AllowGet is needed because MVC refuses JSON results on GET requests unless told
            // otherwise.
            return Json(models.GetByMark(markId), JsonRequestBehavior.AllowGet);
        }
    }
}
